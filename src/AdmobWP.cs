/*
 * Keeps one instance alive across scene loads and passes an interstitial on/off flag to
 * subscribers of Interstitial whenever setAdmodInter is called; later copies destroy their own
 * game object.
 */
using System;
using UnityEngine;
public class AdmobWP : MonoBehaviour
{

    private bool enableAdInter;

    public event Action<bool> Interstitial;

    private static AdmobWP mInstance = null;

    public static AdmobWP InStance
    {
        get
        {
            return mInstance;
        }
    }

    void Awake()
    {
        if (mInstance == null)
        {
            mInstance = this;
            DontDestroyOnLoad(gameObject);
            return;
        }
        Destroy(gameObject);
    }

    public void setAdmodInter(bool _enableAdInter)
    {
        enableAdInter = _enableAdInter;
        if (Interstitial != null)
            Interstitial(enableAdInter);
    }
}
