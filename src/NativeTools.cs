/*
 * Wraps Android calls from Unity. doToast shows a short Toast message, and getDate opens a
 * DatePickerDialog preset to selectedDate. The dialog's DateCallback listener writes the chosen
 * date back into that same static field. Both methods post their Java work through runOnUiThread,
 * because Android widgets must be built on the UI thread.
 */
using UnityEngine;
using System;

public class NativeTools : MonoBehaviour {

    // The selected date. 
    static DateTime selectedDate = DateTime.Now;

    // Callback for DatePickerDialog. 
    class DateCallback : AndroidJavaProxy {
        public DateCallback() : base("android.app.DatePickerDialog$OnDateSetListener") {
        }

        // Called when the date has been chosen. 
        void onDateSet( AndroidJavaObject view, int year, int monthOfYear, int dayOfMonth) {
            // Android months start at 0 and .NET months at 1, so 0 becomes January here and
            // getDate subtracts 1 going back.
            selectedDate = new System.DateTime(year, monthOfYear + 1, dayOfMonth);
        }
    }

	void Start () {
	
	}

	void Update () {
		
	}

    public static void doToast(string inString)
    {
        
        AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass toastie = new AndroidJavaClass("android.widget.Toast");
        AndroidJavaObject stringie = new AndroidJavaObject("java.lang.String",inString);
        AndroidJavaRunnable updateHandler = new AndroidJavaRunnable(() => {
            // A duration of 0 is Toast.LENGTH_SHORT.
            AndroidJavaObject toastObject = toastie.CallStatic<AndroidJavaObject>("makeText", activity, stringie, 0);
            toastObject.Call("show");
        });
        activity.Call("runOnUiThread", updateHandler);
    }

    // Show the date picker dialog. 
    public static void getDate() {
        
        AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        
        // Create the DateCallback to be fired when the dialog has completed. 
        AndroidJavaRunnable updateHandler = new AndroidJavaRunnable(() => {
            AndroidJavaObject datePicker = new AndroidJavaObject("android.app.DatePickerDialog", 
                                                                 activity, new DateCallback(), 
                                                                 selectedDate.Year, selectedDate.Month - 1,  
                                                                 selectedDate.Day);
            datePicker.Call("show");
        });
        activity.Call("runOnUiThread", updateHandler);
    }
}
