// The scenes "Intro" and "Menu", built in code from what their scripts look up.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Intro is minimal. Menu wires a main, an options and a play panel to one Menu component, with
/// only the main panel visible at first.
/// </summary>
public static class MenuScenes
{
    public static void Intro()
    {
        // Intro builds no kept managers, only a camera, the intro script and a title label.
        Kit.Obj("Main Camera", null).AddComponent<Camera>();
        Kit.Obj("Intro", null).AddComponent<IntroScript>();
        Kit.Label("Title", null, "Intro");
    }

    public static void Menu()
    {
        Kit.KeptManagers();
        Kit.Obj("Main Camera", null).AddComponent<Camera>();
        GameObject canvas = Kit.Obj("Canvas", null);
        Transform c = canvas.transform;
        // The Menu component sits under the canvas. Every button below calls one of its methods.
        Menu menu = Kit.Obj("Menu", c).AddComponent<Menu>();

        menu.mainMenuHolder = Kit.Obj("Main Menu", c);
        Transform main = menu.mainMenuHolder.transform;
        Kit.Click("Play", main, menu.Play);
        Kit.Click("OptionsMenu", main, menu.OptionsMenu);
        Kit.Click("Quit", main, menu.Quit);
        Kit.Click("RateUs", main, menu.RateUs);
        Kit.Click("ShareApp", main, menu.ShareApp);
        Kit.Click("ShowAchievements", main, menu.ShowAchievements);
        Kit.Click("ShowLeaderboards", main, menu.ShowLeaderboards);
        Kit.Click("SignIn", main, menu.SignIn);

        // The options panel starts hidden and uses the same builder as the in-level pause options.
        menu.optionsMenuHolder = Kit.Hidden(Kit.Obj("Options Menu", c));
        Kit.Options(menu.optionsMenuHolder);
        Kit.Click("MainMenu", menu.optionsMenuHolder.transform, menu.MainMenu);
        GameObject animated = Kit.Obj("Options Animator", c);
        animated.AddComponent<Animator>();
        // The animator's container is the options holder itself, not a copy.
        animated.AddComponent<MenuOptionsAnimator>().container = menu.optionsMenuHolder;

        menu.playMenuHolder = Kit.Hidden(Kit.Obj("Play Menu", c));
        Transform play = menu.playMenuHolder.transform;
        Kit.Click("MainMenu", play, menu.MainMenu);
        menu.diamondsText = Kit.Label("Diamonds", play, "");
        // Both arrays are indexed by slot. unlocks[0] is null because level 1 starts open, so slot
        // 1 gets no unlock button or price.
        UnityEngine.Events.UnityAction[] levels = { menu.Level1, menu.Level2, menu.Level3, menu.Level4, menu.Level5, menu.Level6 };
        UnityEngine.Events.UnityAction[] unlocks = { null, menu.UnlockLevel2, menu.UnlockLevel3, menu.UnlockLevel4, menu.UnlockLevel5, menu.UnlockLevel6 };
        menu.levelButtons = new Button[6];
        menu.lockImages = new GameObject[6];
        menu.unlockContainers = new GameObject[6];
        menu.scoreText = new Text[6];
        for (int i = 0; i < 6; i++)
        {
            Transform slot = Kit.Obj("Slot" + (i + 1), play).transform;
            menu.levelButtons[i] = Kit.Click("Level" + (i + 1), slot, levels[i]);
            // Only the first slot is open from the start.
            menu.levelButtons[i].interactable = i == 0;
            menu.lockImages[i] = Kit.Picture("Lock" + (i + 1), slot).gameObject;
            // Lock pictures show on slots 2 to 6 and stay hidden on slot 1.
            menu.lockImages[i].SetActive(i != 0);
            menu.unlockContainers[i] = Kit.Hidden(Kit.Obj("Unlock" + (i + 1), slot));
            if (unlocks[i] != null)
            {
                Kit.Click("UnlockLevel" + (i + 1), menu.unlockContainers[i].transform, unlocks[i]);
                // The price is the slot index times 100, so Level2 shows "100 diamonds" and Level6
                // shows "500 diamonds".
                Kit.Label("Price" + (i + 1), menu.unlockContainers[i].transform, (i * 100) + " diamonds");
            }
            menu.scoreText[i] = Kit.Label("Score" + (i + 1), slot, "");
        }
        // Levels 7 to 9 get plain buttons outside the slots, with no lock, unlock or score.
        Kit.Click("Level7", play, menu.Level7);
        Kit.Click("Level8", play, menu.Level8);
        Kit.Click("Level9", play, menu.Level9);
        GameObject winDiamonds = Kit.Obj("Win Diamonds", play);
        winDiamonds.AddComponent<EnableDisableWinDiamonds>();
        // The rewarded-video button sits two levels down, under "WinDiamonds" inside "Win
        // Diamonds".
        Kit.Click("ShowRewardedVideo", Kit.Obj("WinDiamonds", winDiamonds.transform).transform, menu.ShowRewardedVideo);

        menu.loadingLevelUI = Kit.Hidden(Kit.Obj("Loading", c));
        menu.loadingLevelText = Kit.Label("LoadingText", menu.loadingLevelUI.transform, "");
        menu.progressBar = Kit.Picture("Progress Bar", menu.loadingLevelUI.transform).gameObject;
        menu.FPS = Kit.Label("FPS", c, "");
    }
}
