// The menu scene's builder (Constants.SCENE_MENU): the menu's buttons, the settings panel, the
// login form, the GDPR popup and the FPS display.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Fills the scene that Register maps to Constants.SCENE_MENU. The Menu script, the settings
    /// scripts, the login form and the GDPR popup each get their fields and handlers here.
    /// </summary>
    static void BuildMenu()
    {
        GameObject root = Root();
        Label("Label", Fade("UnMoment", root).gameObject);
        // An empty label at the root. Screen lists nothing for it until some script sets its text.
        Label("Label_PuneCuvantul", root);

        Menu menu = Obj<Menu>("Menu", root);
        menu.fadeOut = Obj("FadeOut", root);
        // FadeOut starts inactive, so it neither shows nor blocks anything at first.
        menu.fadeOut.SetActive(false);
        menu.twoButtonPopupPrefab = TwoButtonPopupPrefab();
        menu.twaLoading = Fade("MenuLoading", root);
        menu.loginContainerTweenAlpha = Fade("LoginContainer", root);
        // buttons and handlers are paired by index, eleven each. For example, "Online" runs
        // PartenParte and "Author" runs BrivelixBrivovia. Adding a button needs its handler at the
        // same index, or the loop throws.
        string[] buttons = { "Solo", "Craziness", "LaDublu", "Online", "Hierarchy", "Settings", "About", "MoreApps", "Email", "Like", "Author" };
        string[] handlers = { "Solo", "Craziness", "La_Dublu", "PartenParte", "HierarchyClick", "SettingsClick", "AboutGameClick", "MoreApps", "EmailClick", "LikeClick", "BrivelixBrivovia" };
        for (int i = 0; i < buttons.Length; i++)
        {
            Button(buttons[i], root, menu, handlers[i]);
        }

        GameObject settings = Obj("SettingsPanel", root);
        Difficulty difficulty = Obj<Difficulty>("Difficulty", settings);
        difficulty.currentDifficulty = Label("DifficultyLabel", settings);
        difficulty.popupList = Obj<UIPopupList>("DifficultyPopup", settings);
        // Each settings control calls its script's handler from onChange, so a change made by
        // "set" in the host reaches the script too.
        On(difficulty.popupList.onChange, difficulty, "DifficultyChanged");
        LanguagePicker language = Obj<LanguagePicker>("LanguagePicker", settings);
        language.languageLabel = Label("LanguageLabel", settings);
        language.languageList = Obj<UIPopupList>("LanguagePopup", settings);
        On(language.languageList.onChange, language, "OnLanguageChanged");
        MusicVolume music = Obj<MusicVolume>("MusicVolume", settings);
        music.musicSlider = Obj<UISlider>("MusicSlider", settings);
        On(music.musicSlider.onChange, music, "OnMusicVolumeChanged");
        SoundsVolume sounds = Obj<SoundsVolume>("SoundsVolume", settings);
        sounds.soundSlider = Obj<UISlider>("SoundSlider", settings);
        On(sounds.soundSlider.onChange, sounds, "OnSliderChanged");
        VibrateSetting vibrate = Obj<VibrateSetting>("VibrateSetting", settings);
        vibrate.vibrateToggle = Obj<UIToggle>("VibrateToggle", settings);
        On(vibrate.vibrateToggle.onChange, vibrate, "OnValueChanged");
        ChangeName changeName = Obj<ChangeName>("ChangeName", settings);
        changeName.nickNameLabel = Label("NicknameLabel", settings);
        Button("SaveName", settings, changeName, "OnChangeName");
        Obj<GameVersion>("GameVersion", settings).gameVersionLabel = Label("VersionLabel", settings);

        GameObject form = menu.loginContainerTweenAlpha.gameObject;
        // LoginContainer sits on the object whose TweenAlpha Menu also holds, so Menu and
        // LoginContainer share that fade.
        LoginContainer login = form.AddComponent<LoginContainer>();
        login.loginContainerTweenAlpha = menu.loginContainerTweenAlpha;
        login.nicknameInput = Obj<UIInput>("NicknameInput", form);
        login.emailInput = Obj<UIInput>("EmailInput", form);
        login.passwordInput = Obj<UIInput>("PasswordInput", form);
        Button("LoginDone", form, login, "OnDoneClick");
        Button("ForgotPassword", form, login, "ForgotPassword");
        // Closing plays the shared fade in reverse, back toward alpha 0, without calling
        // LoginContainer.
        Button("LoginClose", form, login.loginContainerTweenAlpha, "PlayReverse");

        GdprPopup gdpr = Obj<GdprPopup>("Gdpr", root);
        gdpr.backgroundTweenAlpha = Fade("GdprBackground", gdpr.gameObject);
        // The popup starts at scale 0, so Shown rejects its three buttons until the popup's
        // TweenScale has grown it.
        gdpr.popupTweenScale = Pop("GdprPopup", gdpr.gameObject);
        Button("AcceptGdpr", gdpr.popupTweenScale.gameObject, gdpr, "AcceptGDPR");
        Button("DeclineGdpr", gdpr.popupTweenScale.gameObject, gdpr, "DeclineGdpr");
        Button("PrivacyPolicy", gdpr.popupTweenScale.gameObject, gdpr, "ViewPrivacyPolicy");

        // The FPS counter is only created here; no field points to it.
        Obj<FPSDisplay>("FPSDisplay", root);
    }
}
