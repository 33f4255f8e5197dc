// Scene 0, the loading scene, as Unity would read it from its file: the loading bar, the game
// settings, and what lives across scenes (map loading panel, sound, analytics, ads, double money).
using UnityEngine;
using UnityEngine.Audio;
using static Build;

static class LoadingScene
{
    public static void Create()
    {
        Canvas canvas = Make<Canvas>(null, "LoadingCanvas");
        Make<MainMenuLoading>(canvas).Set("_loadingFillImage", Fill("LoadingBar", canvas));
        Make<MonoGameSettings>().Set("_gameSettingsTemplate", GameAssets.Template);

        MapLoading loading = Make<MapLoading>();
        // GameController hides this panel through MapLoading.ActivePanel(false) once a map's scene
        // has started.
        CanvasGroup panel = Group("MapLoadingPanel", loading, false);
        // Five pictures and effects, one per map 0 to 4, and four lines joining each map to the
        // next: i 0 gives Line1To2, i 3 gives Line4To5.
        loading.Set("_panel", panel)
            .Set("_mapSlider", Fill("MapLoadingBar", panel))
            .Set("_mapImages", Many(5, i => Picture("Map" + (i + 1), panel, GameAssets.MapSprites[i])))
            .Set("_mapEffects", Many(5, i => Go("Map" + (i + 1) + "Effect", panel)))
            .Set("_lineEffects", Many(4, i => Fill("Line" + (i + 1) + "To" + (i + 2), panel, 1)));

        AudioMixer music = GameAssets.Music, sound = GameAssets.Sound;
        // Each snapshot is given a name and the mixer it belongs to; music and sound each get an
        // on and off pair.
        AudioMixerSnapshot Snapshot(AudioMixer mixer, string name) => new AudioMixerSnapshot { name = name, audioMixer = mixer };
        SoundManager soundManager = Make<SoundManager>();
        // The four clips line up with the ClipName values Box, Zombie, Gas and Coin that
        // SoundManager.Play picks by; None has no clip.
        soundManager.Set("_audio", soundManager.gameObject.Add<AudioSource>())
            .Set("_musicOn", Snapshot(music, "MusicOn")).Set("_musicOff", Snapshot(music, "MusicOff"))
            .Set("_soundOn", Snapshot(sound, "SoundOn")).Set("_soundOff", Snapshot(sound, "SoundOff"))
            .Set("_boxBreak", Clip("box")).Set("_zombie", Clip("zombie"))
            .Set("_gas", Clip("gas")).Set("_coin", Clip("coin"));
        // Admob and DoubleMoney call DontDestroyOnLoad in Start, so they outlive this scene; Admob
        // starts loading its ads in Awake.
        Make<AnalytiscManager>();
        Make<Admob>();
        Make<DoubleMoney>();
    }
}
