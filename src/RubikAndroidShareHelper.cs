/*
 * Builds an Android share intent through the Java bridge and opens the system chooser, with two
 * helpers that fill in a fixed message plus the app link.
 */
using UnityEngine;
using UnityEngine.UI;

public class RubikAndroidShareHelper
{
	static string subject = "Rubik Cube";
    static string url = "http://cubeapp.example/RubikCube/rubikcube.html";

	public static void ShareText(string texttoShare)
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        // ACTION_SEND with a text/plain type carries the subject and body as extras; the chooser
        // titled "Share Via" lets the user pick the receiving app, started from Unity's current
        // activity.
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), texttoShare);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
        currentActivity.Call("startActivity", jChooser);
    }

    public static void ShareAppFromMenu()
    {
        ShareText("Hey, found this amazing app to learn, play and practice Rubik Cube. Try it out!\n\n" + url);
    }

    public static void ShareSolvedState(float _seconds, string dimString)
    {
        // Seconds are rounded to whole numbers, so 42.6 becomes 43 in the message.
        int timeTaken = Mathf.RoundToInt(_seconds);

        ShareText("Solved " + dimString + " in " + timeTaken + " seconds :-). Beat it if you can!\n\n" + url);
    }
}
