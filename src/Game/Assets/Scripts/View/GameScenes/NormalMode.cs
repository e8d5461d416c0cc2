/*
 * Runs the normal game mode as a loop of sessions: main menu, optional tutorial, optional ad-paid
 * distance boost, level run, death, optional ad-paid continue, game over, and back to the menu.
 * Init builds a LevelGenerator and the Loco character and wires character events, popup events and
 * the level's static speed handlers. Control then moves through callbacks from the menu, tutorial,
 * booster, popup, ads and a scene Timer, not through direct calls. The per-run counters are filled
 * during a run, sent in the GameOver analytics event, and reset to zero before the next session
 * starts.
 */
namespace Game.Assets.Scripts.View.GameScenes
{
    using System;
    using System.Collections.Generic;

    using UnityEngine;

    using Game.Assets.Scripts.Core;
    using Game.Assets.Scripts.Core.Factories;
    using Game.Assets.Scripts.View.Pawns;

    using GaltaNo.Analytics;
    using GaltaNo.GameServices;

    using mixpanel;

    using mixpanel = mixpanel.Mixpanel;

    public class NormalMode : GameScene
    {
        /// <summary>
        /// The generator is created once in Init and kept for all sessions; each StartLevel call
        /// resets its score and speed.
        /// </summary>
        private LevelGenerator _levelGenerator;
        private MainMenuPanel _mainMenuPanel;
        private Tutorial _tutorial;
        private ContinuePopup continuePopup;
        private DistanceBooster booster;
        private TiledBackground background;
        /// <summary>
        /// Allows one continue offer per run: EndGameCS sets it to false once the popup is
        /// proposed, and GameOver sets it back to true.
        /// </summary>
        private bool isFirstGame = true;

        public Action RestartNormalMode;

        /// <summary>
        /// Best score as it was at session start. It is taken before LevelGenerator.UpdateScore
        /// starts raising BestScore during the run, so GameOver can still tell whether the run beat
        /// it.
        /// </summary>
        private int highScore;
        private ObstacleTypes obstacleTypeHit;
        private int coinsCollected;
        private float maxSpeed;
        /// <summary>
        /// These four counters act as 0/1 flags sent to analytics at GameOver, not as running
        /// totals.
        /// </summary>
        private int boostedUsed;
        private int continueUsed;
        private int boosterProposed;
        private int continueProposed;
        private float m_TimeGameplayStart;
        /// <summary>
        /// Handle of the 3-second auto-cancel timer for the booster offer, kept so that accepting
        /// the offer can stop it.
        /// </summary>
        private Coroutine boosterWaiter;

        public Loco MainCharacter
        {
            get
            {
                return mainCharacter;
            }
        }

        private Loco mainCharacter;

        /// <summary>
        /// The scene must already hold ContinuePopup, TiledBackground, ObstacleController,
        /// CoinsController, DistanceBooster, Timer and MainMenuPanel objects. FindObjectOfType
        /// returns null for a missing one, and the next member access then throws.
        /// </summary>
        public override void Init()
        {
            LevelContext context = new LevelContext();
            _levelGenerator = new LevelGenerator(context);
            _levelGenerator.Init();

            mainCharacter = InitLoco();
            // Death handlers run in the order they were added, so the level stops spawning and its
            // speed drops to zero before the hit is logged.
            mainCharacter.EnterDeath += (ObstacleTypes obstacleType) =>
            {
                _levelGenerator.StopLevel();
            };
            mainCharacter.EnterDeath += (ObstacleTypes obstacleType) =>
            {
                Analytics.SendEvent("ObstacleHit", new Dictionary<string, object>() { { "gameID", LevelGenerator.gameID}, { "obstacleType", obstacleType.ToString() }, { "speed", maxSpeed } }, EnumPriority.Medium);
                // Stored so the GameOver event can report which obstacle ended the run.
                obstacleTypeHit = obstacleType;
            };
            mainCharacter.ExitDeath += EndGameCS;
            mainCharacter.CollectCoin += (int coinsToAdd) =>
            {
                // Coins are added to the saved balance at once, so they count even if the run is
                // later abandoned.
                ERProfileStorageManager.Instance.Coins += coinsToAdd;
                coinsCollected += coinsToAdd;
            };
            continuePopup = UnityEngine.Object.FindObjectOfType<ContinuePopup>();
            background = UnityEngine.Object.FindObjectOfType<TiledBackground>();
            // Handlers go into a static list on LevelGenerator, and every speed change from the
            // generator reaches all four, including HandleSetSpeed for the max-speed statistic.
            LevelGenerator.AddSetSpeedHandler(background.OnSetSpeed);
            LevelGenerator.AddSetSpeedHandler(HandleSetSpeed);
            LevelGenerator.AddSetSpeedHandler(UnityEngine.Object.FindObjectOfType<ObstacleController>().OnSetSpeed);
            LevelGenerator.AddSetSpeedHandler(UnityEngine.Object.FindObjectOfType<CoinsController>().OnSetSpeed);

            booster = UnityEngine.Object.FindObjectOfType<DistanceBooster>();
            // Passes DistanceBoost as the callback the booster uses when the player takes the
            // boost offer.
            booster.Init(DistanceBoost);
            // The intro-name menu state is shown only on the very first launch; later launches go
            // straight to the press-start state.
            ShowMainMenuPanel(ERProfileStorageManager.Instance.FirstLaunch ? MainMenuPanelState.IntroName : MainMenuPanelState.PressStart);
            ERProfileStorageManager.Instance.LaunchAppCount++;

            continuePopup.ContinueGame += ContinueGameCS;
            continuePopup.RestartGame += GameOver;
        }

        private Loco InitLoco()
        {
            Loco loco = (Loco)FactoryManager.Instance.Build(typeof(Loco), "Loco");
            loco.Init();

            return loco;
        }

        private void InvokeRestartNormalMode()
        {
            if (RestartNormalMode != null)
            {
                RestartNormalMode();
            }
        }

        /// <summary>
        /// Runs when the character leaves its death state. The generator's EndGameCS sends the
        /// early-curve speed to the handlers, so the background speed is reset right after that.
        /// </summary>
        private void EndGameCS()
        {
            _levelGenerator.EndGameCS();
            mainCharacter.EndGameCS();

            background.ResetSpeed();

            //Decide show continue game or not 
            bool continueRequest = isFirstGame && ERProfileStorageManager.Instance.ReplayRaceCount > 0;
            if (continueRequest)
            {
                // The special egg progress goes up by one per continue-eligible death and stops at
                // its maximum.
                if (ERProfileStorageManager.Instance.SpecialEggProgressValue < ERProfileStorageManager.Instance.SpecialEggProgressMaxValue)
                    ERProfileStorageManager.Instance.SpecialEggProgressValue++;

                //Requested
                Action actionSuper = delegate ()
                {
                    Ads.adsRequestedSuperSonic++;
                    //Don't have ads
                    if (!Ads.IsVideoAvailable())
                    {
                        FindObjectOfType<Timer>().CustomIvoke(1f, delegate
                        {
                            GameOver();
                        });
                    }

                    //Have ads
                    else
                    {
                        Ads.adsProposedSuperSonic++;
                        FindObjectOfType<Timer>().CustomIvoke(1f, delegate
                        {
                            //Propose
                            continueProposed = 1;
                            continuePopup.Show();
                        });

                        // Cleared only when the popup is really proposed, so a failed ad check
                        // leaves the next death still eligible.
                        isFirstGame = false;
                    }
                };

                Action actionNotSuper = delegate ()
                {
                    FindObjectOfType<Timer>().CustomIvoke(1f, delegate
                    {
                        GameOver();
                    });
                };

                // Passes the score without the booster bonus and the bonus separately. Without a
                // boost this is the full score and 0; with a boost it is Score minus
                // DistanceBooster.SCORE and DistanceBooster.SCORE.
                AdsFlow.GetStrategy().FlowContinue(actionSuper, actionNotSuper, _levelGenerator.Score - (boostedUsed > 0 ? DistanceBooster.SCORE : 0), boostedUsed > 0 ? DistanceBooster.SCORE : 0);
            }

            //No continue offer
            else
            {
                // Every path that does not show the popup reaches GameOver after the same
                // one-second delay.
                FindObjectOfType<Timer>().CustomIvoke(1f, delegate
                {
                    GameOver();
                });
            }
        }

        /// <summary>
        /// Popup callback. If no video is ready it returns with nothing done. A finished video
        /// revives the character and resumes the level without resetting the score, and a failed
        /// video ends the game.
        /// </summary>
        private void ContinueGameCS()
        {
            if (!Ads.IsVideoAvailable())
                return;

            Action action = delegate
            {
                mainCharacter.StartGameCS();
                mainCharacter.ContinueGame();
                _levelGenerator.ContinueLevel();

                continueUsed = 1;
            };

            Analytics.SendEvent("AdsRequested", new Dictionary<string, object>() { { "gameID", LevelGenerator.gameID }, { "bonusType", "continue" } }, EnumPriority.Medium);
            Ads.ShowVideo("Level_Complete", new Dictionary<string, object>() { { "gameID", LevelGenerator.gameID } }, action, GameOver);
        }

        /// <summary>
        /// Ends a session: it stores and reports the score, updates the achievements, sends the run
        /// summary, resets the per-run state, and shows the replay menu.
        /// </summary>
        private void GameOver()
        {
            ERProfileStorageManager.Instance.scoreLast = _levelGenerator.Score;

            // The first-steps achievement is reported only for the first game of this app launch,
            // since gameID is a static counter raised by each StartSession.
            if (LevelGenerator.gameID == 1)
            {
                GameServices.ReportAchievementProgress("ACHIEVEMENT_ID_FIRST_STEPS", 100);
            }

            bool highScoreBested = (_levelGenerator.Score > highScore);
            if (highScoreBested)
            {
                Analytics.SendEvent("HighScore", new Dictionary<string, object>() { { "gameID", LevelGenerator.gameID }, { "score", _levelGenerator.Score } }, EnumPriority.Medium);

                int highScoreBesteds = PlayerPrefs.GetInt("highScoreBested", 0);

                // Progress uses the count from before this run: with 2 earlier bests it reports
                // 2/5 = 0.4, so 40; from 5 on it stays at 100.
                GameServices.ReportAchievementProgress("ACHIEVEMENT_ID_RISKER", Mathf.Clamp(highScoreBesteds / 5f, 0f, 1f) * 100f);

                highScoreBesteds++;
                PlayerPrefs.SetInt("highScoreBested", highScoreBesteds);
                PlayerPrefs.Save();
            }

            Analytics.SendEvent("GameOver", new Dictionary<string, object>() { { "gameID", LevelGenerator.gameID }, { "score", _levelGenerator.Score }, { "coinsAmount", coinsCollected }, { "coinsBalance", ERProfileStorageManager.Instance.Coins },
                                                                                { "obstacleType", obstacleTypeHit.ToString() }, { "speed", maxSpeed }, { "highScoreBested", highScoreBested }, {"boostedProposed", boosterProposed}, {"boostedUsed", boostedUsed}, {"continueProposed", continueProposed}, {"continueUsed", continueUsed}, { "isOnline", Application.internetReachability != NetworkReachability.NotReachable} }, EnumPriority.High);

            // Adds the real time since StartSession, which includes menu and ad time inside the
            // session.
            ERProfileStorageManager.Instance.timeGameplay += Time.realtimeSinceStartup - m_TimeGameplayStart;

            coinsCollected = 0;
            maxSpeed = 0;
            boostedUsed = 0;
            continueUsed = 0;
            boosterProposed = 0;
            continueProposed = 0;

            // The cast drops any fraction of the float score.
            GameServices.ReportScore((int)_levelGenerator.Score);

            isFirstGame = true;

            // Puts the character back into its start state so the menu shows it ready for the next
            // session.
            mainCharacter.StartGameCS();

            ERProfileStorageManager.Instance.ReplayRaceCount++;
            ShowMainMenuPanel(MainMenuPanelState.ReplayGame);
        }

        /// <summary>
        /// Booster accept callback, valid only while a video is ready. The auto-cancel timer is
        /// stopped first, so it cannot start a plain level while the ad plays.
        /// </summary>
        private void DistanceBoost()
        {
            if (!Ads.IsVideoAvailable())
                return;

            Analytics.SendEvent("AdsRequested", new Dictionary<string, object>() { { "gameID", LevelGenerator.gameID }, { "bonusType", "boost" } }, EnumPriority.Medium);
            StopBoosterWait();

            Action action = delegate
            {
                // On success the score is zeroed so the boost animation can count up from 0.
                _levelGenerator.ResetScore();
                background.ActivateBoosterSpeed();

                boostedUsed = 1;

                //Animation
                BoostAnimation();
            };

            Action actionFailed = delegate
            {
                // If the ad fails, the offer is removed and a normal level starts at score 0.
                booster.Hide();

                StartGame();
            };

            Ads.ShowVideo("Level_Start", new Dictionary<string, object>() { { "gameID", LevelGenerator.gameID } }, action,
                actionFailed);
        }

        /// <summary>
        /// Calls ForceIncreaseScore repeatedly on a short interval; that method ignores
        /// LoopsActive, so the shown score rises while the level is not yet running. After one
        /// second StartLevel sets Score to exactly DistanceBooster.SCORE, whatever the count
        /// reached, and uses the booster's start time on the timer.
        /// </summary>
        private void BoostAnimation()
        {
            FindObjectOfType<Timer>().CustomIvokeRepeatin(1f, 0.01f, delegate
            {
                _levelGenerator.ForceIncreaseScore();
            });

            //After 1f - start the game
            FindObjectOfType<Timer>().CustomIvoke(1f, delegate
            {
                _levelGenerator.StartLevel(DistanceBooster.SCORE, booster.startTime);
                booster.Hide();
            });
        }

        /// <summary>
        /// Chooses how the level starts after the tutorial step. The first race ever starts at
        /// once. Later races let the ad strategy decide whether to show the booster. When shown, it
        /// stays up for 3 seconds unless accepted, then the level starts normally.
        /// </summary>
        private void DistanceBoostStart()
        {
            if (ERProfileStorageManager.Instance.ReplayRaceCount > 0)
            {
                AdsFlow.GetStrategy().FlowBooster(delegate ()
                {
                    //Requested
                    Ads.adsRequestedSuperSonic++;
                    //checking is have ads
                    if(Ads.IsVideoAvailable())
                    {
                        //Proposed
                        Ads.adsProposedSuperSonic++;
                        boosterProposed = 1;
                        booster.Show();
                        // The returned handle is kept so DistanceBoost can stop this auto-cancel
                        // if the player accepts the offer within the 3 seconds.
                        boosterWaiter = FindObjectOfType<Timer>().CustomIvoke(3f, delegate
                        {
                            //Cancel
                            booster.Hide();
                            StopBoosterWait();
                            StartGame();
                        });
                    }

                    else
                    {
                        StartGame();
                    }
                },

                delegate()
                {
                    StartGame();
                });
            }

            else
            {
                StartGame();
            }
        }

        /// <summary>
        /// Stops a pending auto-cancel if there is one. The handle is set to null either way, so
        /// calling this twice does nothing more.
        /// </summary>
        private void StopBoosterWait()
        {
            if (boosterWaiter != null)
                FindObjectOfType<Timer>().StopInvoke(boosterWaiter);

            boosterWaiter = null;
        }

        private void StartGame()
        {
            _levelGenerator.StartLevel();
        }

        /// <summary>
        /// Menu start/replay handler. gameID is raised before any event is sent, so every event of
        /// this run carries the same id. The GameOver timed event is started here, so that event
        /// later carries the session length.
        /// </summary>
        private void StartSession()
        {
            m_TimeGameplayStart = Time.realtimeSinceStartup;

            LevelGenerator.gameID++;
            highScore = ERProfileStorageManager.Instance.BestScore;
            mixpanel.StartTimedEvent("GameOver");

            Analytics.SendEvent("GameStart", new Dictionary<string, object>() { { "gameID", LevelGenerator.gameID },
                                                                                { "skinID", mainCharacter.skinID }, { "skinUnlockedPercent", mainCharacter.skinUnlockedPercent },
                                                                                { "scoreBest", highScore }, { "isOnline", Application.internetReachability != NetworkReachability.NotReachable } }, EnumPriority.High);
            HideMainMenuPanel();
            ShowTutorial();
        }

        //Main menu
        private void ShowMainMenuPanel(MainMenuPanelState state)
        {
            if (_mainMenuPanel == null)
            {
                _mainMenuPanel = FindObjectOfType<MainMenuPanel>();
                _mainMenuPanel.Init();
                _mainMenuPanel.StartButtonClick = StartSession;
                _mainMenuPanel.ReplayButtonClick = StartSession;
            }

            _mainMenuPanel.Show(state, (int)_levelGenerator.Score);
        }

        private void HideMainMenuPanel()
        {
            _mainMenuPanel.Hide();
        }

        /// <summary>
        /// Does nothing if a tutorial is already running. Otherwise it runs the tutorial on the
        /// first launch, when the stored flag is set, when the best score is under 15, or when the
        /// cheat forces it. The level start waits for the tutorial to finish; without a tutorial
        /// the booster/level flow begins at once. The character starts its run animation in both
        /// cases.
        /// </summary>
        private void ShowTutorial()
        {
            if (_tutorial != null)
            {
                return;
            }

            if (ERProfileStorageManager.Instance.ShowTutorial 
                || ERProfileStorageManager.Instance.BestScore < 15 
                || CheatsManager.ShowTutorialEveryRace)
            {

                _tutorial = new Tutorial();

                _tutorial.Init();
                _tutorial.IsComplete += OnTutorialComplete;

                _tutorial.Start();
            }

            else
            {
                DistanceBoostStart();
            }

            mainCharacter.StartGame();
        }

        private void OnTutorialComplete()
        {
            // Both flags are cleared and saved, so a later session skips the tutorial unless the
            // best score is still under 15.
            ERProfileStorageManager.Instance.FirstLaunch = false;
            ERProfileStorageManager.Instance.ShowTutorial = false;
            ERProfileStorageManager.Instance.SaveAll();
            HideTutorial();
        }

        /// <summary>
        /// Unsubscribes before disposing so the tutorial cannot call back into this scene
        /// afterwards. It then continues into the booster/level flow that the tutorial was holding
        /// back.
        /// </summary>
        private void HideTutorial()
        {
            if (_tutorial == null)
            {
                return;
            }

            _tutorial.IsComplete -= OnTutorialComplete;
            _tutorial.Dispose();
            _tutorial = null;

            DistanceBoostStart();
        }

        public override void Dispose()
        {
            base.Dispose();

            mainCharacter.Dispose();
            HideTutorial();
            _levelGenerator.Dispose();
        }

        /// <summary>
        /// Keeps the highest speed broadcast in this run. StopLevel's zero-speed broadcast does not
        /// lower it, and it resets only in GameOver.
        /// </summary>
        private void HandleSetSpeed(float speed)
        {
            if (speed > maxSpeed)
            {
                maxSpeed = speed;
            }
        }
    }
}
