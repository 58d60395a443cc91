// Stand-in for the Android side that Unity's AndroidJavaClass/AndroidJavaObject reach: no app is
// installed here, so a call that returns a value returns nothing. "showAllAds" stands in for the
// ad service: it prints that ads were asked for and counts it.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public static int adsAsked;
		
		/// <summary>
		/// A static object field, such as UnityPlayer's currentActivity, is a handle to that object.
		/// </summary>
		public T GetStatic<T>(string fieldName)
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default(T);
		}
		
		public T Call<T>(string methodName, params object[] args)
		{
			return default(T);
		}
		
		public void Call(string methodName, params object[] args)
		{
			if (methodName == "showAllAds")
			{
				adsAsked++;
				Console.WriteLine("(ads asked for)");
			}
		}
	}
	
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}
	}
}
