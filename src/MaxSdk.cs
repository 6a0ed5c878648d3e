/*
 * Adds nothing of its own; every member comes from MaxSdkAndroid.
 */
using UnityEngine;

public class MaxSdk : MaxSdkAndroid
{
        
}
