/*
 * Shows one native ad image on a renderer. Start initializes the ads SDK with the app id and
 * requests an ad. The load callback only stores the ad and raises a flag. Update consumes that
 * flag: it sets the renderer texture to the ad's first image and registers the renderer's object
 * as the ad's image. An ad without images triggers a new request, and the showing flag stops
 * further requests once an image is applied.
 */
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;

public class NativeAds : MonoBehaviour
{
    [SerializeField] private Renderer _image;
    [HideInInspector] public bool showing;
    [SerializeField] private string appId = "YOUR_ADMOB_APP_ID";

    private List<GameObject> images;
    private UnifiedNativeAd nativeAd;
    [SerializeField] private string nativeId = "YOUR_ADMOB_NATIVE_AD_UNIT_ID";

    private bool unifiedNativeAdLoaded;

    private bool loadFailed;

    // Start is called before the first frame update
    private void Start()
    {
        MobileAds.Initialize(appId);

        InitImageList();

        RequestNativeAd();
    }

    private void InitImageList()
    {
        images = new List<GameObject>();
        images.Add(_image.gameObject);
    }

    private void RequestNativeAd()
    {
        if (showing) return;
        AdLoader adLoader = new AdLoader.Builder(nativeId)
            .ForUnifiedNativeAd()
            .Build();


        adLoader.OnUnifiedNativeAdLoaded += HandleUnifiedNativeAdLoaded;
        adLoader.LoadAd(new AdRequest.Builder().Build());
    }

    private void HandleUnifiedNativeAdLoaded(object sender, UnifiedNativeAdEventArgs args)
    {
        nativeAd = args.nativeAd;
        unifiedNativeAdLoaded = true;
    }

    // Update is called once per frame
    private void Update()
    {
        if (unifiedNativeAdLoaded)
        {
            loadFailed = false;

            // Load ads image
            List<Texture2D> imageList = nativeAd.GetImageTextures();
            if (imageList.Count > 0)
            {
                _image.material.mainTexture = imageList[0];
                // Resets the list to just the renderer's object before handing it to the ad.
                InitImageList();
                nativeAd.RegisterImageGameObjects(images);
            }
            else
            {
                loadFailed = true;
            }

            // End load ads image

            if (loadFailed)
            {
                RequestNativeAd();
            }
            showing = !loadFailed;
            // Cleared so each loaded ad is applied once.
            unifiedNativeAdLoaded = false;
        }
    }
}
