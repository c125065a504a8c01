using UnityEngine;
using System;

public class Singleton<T> where T : class
{
    private static T _instance = default(T);
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                Type t = typeof(T);

                _instance = Activator.CreateInstance(t, true) as T;
            }

            return _instance;
        }
    }
}
