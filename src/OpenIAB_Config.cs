/*
 * Sets up OpenIAB in-app purchases for two products across the Google Play and Yandex stores.
 * MapSKUs registers each product under the same SKU name in both stores. GetOptions lazily builds
 * one shared Options object with timeouts, store preference and per-store public keys.
 * QueryInventory asks the plugin about both products.
 */
using System.Collections.Generic;
using OnePF;

public static class OpenIAB_Config
{
    public const string SKU_REMOVE_ADS = "remove_ads";
    public const string SKU_ENDLESS_TOOLTIP = "endless_tooltip";
    
    private const string STORE_GOOGLE_PUBLIC_KEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
    
    private const string STORE_YANDEX_PUBLIC_KEY = "YOUR_YANDEX_STORE_PUBLIC_KEY";
    
    private static Options options;
    
    public static void MapSKUs()
    {
        OpenIAB.mapSku(SKU_REMOVE_ADS, OpenIAB_Android.STORE_GOOGLE, SKU_REMOVE_ADS);
        OpenIAB.mapSku(SKU_ENDLESS_TOOLTIP, OpenIAB_Android.STORE_GOOGLE, SKU_ENDLESS_TOOLTIP);
        
        OpenIAB.mapSku(SKU_REMOVE_ADS, OpenIAB_Android.STORE_YANDEX, SKU_REMOVE_ADS);
        OpenIAB.mapSku(SKU_ENDLESS_TOOLTIP, OpenIAB_Android.STORE_YANDEX, SKU_ENDLESS_TOOLTIP);
    }

    public static Options GetOptions()
	{
        // Built only on the first call; later calls return the same cached instance, so a caller's
        // changes to it persist.
        if (options == null)
        {
			options = new Options();
			// Timeouts are in milliseconds: 20 s for inventory checks, 10 s for store discovery.
			options.checkInventoryTimeoutMs = 20000;
			options.discoveryTimeoutMs = 10000;
			options.checkInventory = false;
            options.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
			options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
			options.prefferedStoreNames = new string[] { OpenIAB_Android.STORE_GOOGLE, OpenIAB_Android.STORE_YANDEX };
			options.availableStoreNames = new string[] {OpenIAB_Android.STORE_GOOGLE, OpenIAB_Android.STORE_YANDEX};
			options.storeKeys = new Dictionary<string, string> {
				{ OpenIAB_Android.STORE_GOOGLE, STORE_GOOGLE_PUBLIC_KEY },
				{ OpenIAB_Android.STORE_YANDEX, STORE_YANDEX_PUBLIC_KEY }
			};
		}
		return options;
	}
    
    public static void QueryInventory()
    {
        OpenIAB.queryInventory(new [] { SKU_REMOVE_ADS, SKU_ENDLESS_TOOLTIP }) ;
    }
}
