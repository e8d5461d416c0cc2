/*
 * Drives the menu overlay from a single state value. Init wires the digit sprites, buttons and
 * child panels and then hides everything. Show sets each element for the given state and score,
 * and Hide turns them all off. The replay state refreshes egg progress, fills the finish screen
 * and may award a simple egg.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuPanel : MonoBehaviour
{
    [SerializeField] private GameObject menuContent;
    [SerializeField] private GameObject introName;
    [SerializeField] private GameObject pressStart;
    [SerializeField] private Button startButton;
    [SerializeField] private Button replayButton;
    [SerializeField] private GameObject score;
    [SerializeField] private CountersNumber[] scoreDigits;
    [SerializeField] private Sprite[] numbers;

    [SerializeField] private CharacterSkinsMenu characterSkinsMenu;
    [SerializeField] private EggShopController eggShopController;
    [SerializeField] private EggProgress eggProgress;
    [SerializeField] private GameScorePanel gameScorePanel;
    [SerializeField] private FinishGameScreen finishGameScreen;

    public Action StartButtonClick;
    public Action ReplayButtonClick;

    private bool isInGame;

    public void Init()
    {
        foreach (var digit in scoreDigits)
        {
            digit.Init(numbers);
        }

        // The lambdas read the action fields at click time, so callers can assign them after Init.
        startButton.onClick.AddListener(() => StartButtonClick());
        replayButton.onClick.AddListener(() => ReplayButtonClick());

        characterSkinsMenu.Init();
        // Lets the egg shop ask the finish screen's visible banners to refresh.
        eggShopController.UpdateFinishScreen = finishGameScreen.UpdateBanners;
        eggShopController.Init(() => ReplayButtonClick(), menuContent.SetActive);
        eggProgress.Init(eggShopController.GetEgg);
        gameScorePanel.Init();
        finishGameScreen.Init();

        Hide();
    }

    public void Show(MainMenuPanelState state, int score)
    {
        // IntroName and PressStart count as menu states: they show the start button and the skins
        // menu. ReplayGame and InGame hide the skins menu and show the score.
        bool isMenu = state == MainMenuPanelState.IntroName || state == MainMenuPanelState.PressStart;

        introName.SetActive(state == MainMenuPanelState.IntroName);
        pressStart.SetActive(state == MainMenuPanelState.PressStart);
        startButton.gameObject.SetActive(isMenu);
        replayButton.gameObject.SetActive(state == MainMenuPanelState.ReplayGame);
        eggProgress.gameObject.SetActive(state == MainMenuPanelState.ReplayGame);

        if (isMenu)
        {
            characterSkinsMenu.Show();
        }
        else
        {
            characterSkinsMenu.Hide();
            ShowScore(score);
        }

        if (state == MainMenuPanelState.InGame)
        {
            // isInGame still holds the previous call's state, so the panel's Show runs only on
            // entering InGame, while UpdatePanel runs on every call.
            if (!isInGame)
            {
                gameScorePanel.Show();
            }
            gameScorePanel.UpdatePanel(score);
        }
        else
        {
            gameScorePanel.Hide();
        }
        isInGame = state == MainMenuPanelState.InGame;

        if (state == MainMenuPanelState.ReplayGame)
        {
            eggProgress.UpdateValue();
            finishGameScreen.Show();
            if (gameScorePanel.IsReadySimpleEgg())
            {
                eggShopController.GetEgg(EggsTypes.Simple);
            }
        }
        else
        {
            finishGameScreen.Hide();
        }
    }

    public void Hide()
    {
        introName.SetActive(false);
        pressStart.SetActive(false);
        startButton.gameObject.SetActive(false);
        replayButton.gameObject.SetActive(false);
        eggProgress.gameObject.SetActive(false);
        score.SetActive(false);
        characterSkinsMenu.Hide();
        gameScorePanel.Hide();
        finishGameScreen.Hide();
        isInGame = false;
    }

    private void ShowScore(int value)
    {
        score.SetActive(true);
        var digits = value.ToString();
        // Digits fill the slots from the left, and unused slots are hidden. For 47 with four
        // slots, slots 0 and 1 show 4 and 7 and slots 2 and 3 are hidden. A score with more digits
        // than slots shows only its leading digits.
        for (int i = 0; i < scoreDigits.Length; i++)
        {
            scoreDigits[i].gameObject.SetActive(i < digits.Length);
            if (i < digits.Length)
            {
                scoreDigits[i].Show(digits[i] - '0');
            }
        }
    }
}
