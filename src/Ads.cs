/*
 * Connects a UI button to Android Java code: Start fetches the static currentActivity object from
 * a Java class, OnBtnClick logs whether it is null, calls its showAd method and appends a line to
 * a Text, and FromAndroid appends any given string to that Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ads : MonoBehaviour
{
  
    public Text text;
    AndroidJavaClass _ajc;
    AndroidJavaObject activity;

    void Start()
    {
        //连接java代码
        _ajc = new AndroidJavaClass("com.unity3d.jdxgx.MyActivity");
        activity = _ajc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void OnBtnClick()
    {

        if(activity == null)
        {
            print("is null");
        }
        else {
            print("not null");
        }

        activity.Call("showAd");
        text.text += "\none ad\n";

    }

    public void FromAndroid(string content)
    {

        text.text += content;
    }

}
