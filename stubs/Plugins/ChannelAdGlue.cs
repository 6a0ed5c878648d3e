// Stands in for the glue types of the channel ad SDK that SDKManager talks to (SdkAdapter, ADMarkMsg). Written from
// the game's uses in src/SDKManager.cs, not from the SDK.

// The channels SDKManager compares with what the activity's UChannel answers.
public enum SdkAdapter { oppo }

// The messages the Java side sends back through UnitySendMessage.
public static class ADMarkMsg
{
    public const string AD_COLLOSE = "AD_COLLOSE";
}
