// Stand-in for the iOS in-app purchase plugin (a billing service): nothing was ever bought, so a restore restores nothing.
using UnityEngine;

public class IOSInAppPurchaseManager
{
    public static readonly IOSInAppPurchaseManager instance = new IOSInAppPurchaseManager();

    public void restorePurchases()
    {
        Engine.Print("[purchases] restore: nothing to restore");
    }
}
