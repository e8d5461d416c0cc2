/*
 * Drives the player character through lanes, jumps, collisions and death. Init finds the scene's
 * skin and animation components, hooks a trigger handler on the view, and builds a screen-swipe
 * input whose events move the character between three paths or start a jump. Every input handler
 * returns early while controls are locked or the character is dead. Collisions with road objects
 * in the character's lane either kill it, depending on obstacle type and whether it is jumping, or
 * collect a coin. StartGame and ContinueGame unlock controls and send it to the middle path, and
 * EndGameCS locks them again.
 */
using System;
using Game.Assets.Scripts.Core.Behaviours;
using Game.Assets.Scripts.Common;
using Game.Assets.Scripts.Core.Factories.Attributes;
using GaltaNo.Sound;
using UnityEngine;

namespace Game.Assets.Scripts.View.Pawns
{
    [SetFactory]
    [SetFactoryPointer(typeof(Loco), "Loco")]
    public class Loco : ViewBehaviour
    {
        Animator _animator;
        private BattletoadsRunPlayerInput _input;
        
        private CharacterSkin characterSkin;
        private CharacterAnimation characterAnimation;
        /// <summary>
        /// Backing field for State; the property setter also starts the matching animation.
        /// </summary>
        private LocoState _state;

        /// <summary>
        /// Starts locked, so input does nothing between Init and StartGame or ContinueGame;
        /// EndGameCS locks it again.
        /// </summary>
        private bool lockControlls = true;
        public event Action<int> CollectCoin;
        public event Action<ObstacleTypes> EnterDeath; 
        public event Action ExitDeath;

        /// <summary>
        /// Changed only in move-animation completion callbacks, so while a lane change plays,
        /// collision lane checks and further moves still use the old path.
        /// </summary>
        private PathIDs currentPathID;

        protected override string TemplatePath
        {
            get { return "Prefabs/Character"; }
        }

        public LocoState State
        {
            get { return _state; }
            // Every assignment restarts an animation, even when the new state equals the old one.
            private set
            {
                LocoState oldState = _state;
                _state = value;

                // characterSkin is null before Init, so states set earlier change the field but
                // start no animation.
                if (characterSkin != null)
                {
                    switch (_state)
                    {
                        case LocoState.Idle:
                            characterAnimation.StartIdelAnimation();
                            break;
                        case LocoState.Jump:
                            // When the jump animation ends, the state falls back to Idle and the
                            // sorting order is recomputed so the sprites leave the air layer order
                            // for the ground one.
                            characterAnimation.StartJumpAnimation(() =>
                            {
                                State = LocoState.Idle;
                                SetViewOrder(currentPathID);
                            });
                            break;
                        case LocoState.Death:
                            // Passes whether death happened mid-jump, read from the state captured
                            // before the assignment.
                            characterAnimation.StartDeathAnimation(oldState == LocoState.Jump);
                            break;
                        case LocoState.Move:
                            characterAnimation.StartIdelAnimation();
                            break;
                        default:
                            Debug.LogError("Unknowen State!");
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Scene lookups and component inits must come before InitInput and StartGameCS, because
        /// the handlers and StartGameCS call into characterAnimation and _animator.
        /// </summary>
        public override void Init()
        {
            base.Init();
            characterSkin = FindObjectOfType<CharacterSkin>();
            characterAnimation = FindObjectOfType<CharacterAnimation>();
            
            characterAnimation.Init();
            characterSkin.Init();
            
            // Collisions arrive through this trigger callback rather than through methods on this
            // class.
            var collider = ColliderHandler.AddHandler(View);
            collider.TriggerEnter2D += OnTriggerEnter;
            
            InitInput();
            
            _animator = View.GetOrAddComponent<Animator>();

            // Puts the character in its menu pose with death flags cleared; controls stay locked
            // until StartGame.
            StartGameCS();
            characterAnimation.StartIdelAnimation();
        }

        public string skinID {
            get { return characterSkin.GetCurrentSkin().name; }
        }

        public float skinUnlockedPercent
        {
            get { return characterSkin.skinUnlockedPercent; }
        }

        protected override void InitView()
        {
            base.InitView();
            View.transform.localScale = new Vector3(1, 1, 1);
            View.transform.parent = LevelGenerator.LevelContainer;
        }

        /// <summary>
        /// Disposes any previous input first, so calling this again does not leave old handlers
        /// subscribed.
        /// </summary>
        void InitInput()
        {
            InputDispose();

            // The argument is the minimum vertical world-space swipe distance that counts as a
            // lane change.
            _input = new ScreenMoveJumpPlayerInput(.1f);
            _input.Init();
            _input.JumpHandler += OnJumpInput;
            _input.MoveDownHandler += OnMoveDownInput;
            _input.MoveUpHandler += OnMoveUpInput;
        }

        /// <summary>
        /// Moves one lane toward the first path: third goes to second, second to first; on the
        /// first path the swipe does nothing.
        /// </summary>
        void OnMoveUpInput(Vector2 delta)
        {
            if (State == LocoState.Death || lockControlls)
            {
                return;
            }
            
            if (currentPathID == PathIDs.second)
            {
                // The sorting order switches to the target lane immediately, before the animation
                // finishes and currentPathID follows.
                SetViewOrder(PathIDs.first);
                characterAnimation.SetTopGamePosition(() =>
                {
                    currentPathID = PathIDs.first;
                });
            }
            else if (currentPathID == PathIDs.third)
            {
                SetViewOrder(PathIDs.second);
                characterAnimation.SetMiddleGamePosition(() =>
                {
                    currentPathID = PathIDs.second;
                });
            }
        }
        
        /// <summary>
        /// Mirror of OnMoveUpInput toward the third path: first goes to second, second to third; on
        /// the third path the swipe does nothing.
        /// </summary>
        private void OnMoveDownInput(Vector2 delta)
        {
            if (State == LocoState.Death || lockControlls)
            {
                return;
            }
            
            if (currentPathID == PathIDs.second)
            {
                SetViewOrder(PathIDs.third);
                characterAnimation.SetBottomGamePosition(() =>
                {
                    currentPathID = PathIDs.third;
                });
            }
            else if (currentPathID == PathIDs.first)
            {
                SetViewOrder(PathIDs.second);
                characterAnimation.SetMiddleGamePosition(() =>
                {
                    currentPathID = PathIDs.second;
                });
            }
        }

        /// <summary>
        /// Blocks a new jump until the timer started in OnJumpInput fires, even if the jump
        /// animation has already returned the state to Idle.
        /// </summary>
        bool jumpCooldown;
        
        private void OnJumpInput()
        {
            if (State == LocoState.Jump || State == LocoState.Death || jumpCooldown || lockControlls)
            {
                return;
            }

            // State must be Jump before SetViewOrder so the air sorting order is picked.
            State = LocoState.Jump;
            SetViewOrder(currentPathID);
            SoundManager.PlaySound(SoundManagerConfig.GetSoundID(EnumSound.LocoJump));
            
            jumpCooldown = true;
            // The cooldown lasts as long as the animation's jump delay, after which
            // ResetJumpCooldown clears it.
            FindObjectOfType<Timer>().CustomIvoke(characterAnimation.GetJumpDeley(), ResetJumpCooldown);
        }

        void ResetJumpCooldown()
        {
            jumpCooldown = false;
        }
        
        /// <summary>
        /// Ignores everything when the cheat setting disables dying, including coins, since that
        /// check comes first.
        /// </summary>
        private void OnTriggerEnter(GameObject go, Collider2D col)
        {
            if (!CheatsManager.LocoCanDie)
            {
                return;
            }
            
            if (State == LocoState.Death)
            {
                return;
            }

            RoadObject roadObject = col.GetComponent<RoadObject>();

            if (roadObject == null)
                return;

            // Objects in other lanes are passed through without effect.
            if (!IsSameWay(roadObject))
            {
                return;
            }

            // Compares exact runtime types, so a subclass of Obstacle or Coin matches neither
            // branch.
            if (roadObject.GetType() == typeof(Obstacle))
            {
                ObstacleTypes type = (roadObject as Obstacle).GetObstacleType();
                
                switch (type)
                {
                    // Ground walls kill only a character that is not jumping, so jumping clears
                    // them.
                    case ObstacleTypes.Wall:
                    case ObstacleTypes.DoubleWallYellow:
                    case ObstacleTypes.DoubleWallBlue:
                    case ObstacleTypes.TripleWall:
                        if (State != LocoState.Jump)
                        {
                            EnterDeathState(type);
                        }
                        break;
                    // The in-air wall is the reverse: it kills only a jumping character.
                    case ObstacleTypes.TripleWallInAir:
                        if (State == LocoState.Jump)
                        {
                            EnterDeathState(type);
                        }
                        break;
                    // High walls, and any type not listed, kill regardless of jumping.
                    case ObstacleTypes.HighWall:
                    case ObstacleTypes.DoubleHighWall:
                        EnterDeathState(type);
                        break;
                    default:
                        EnterDeathState(type);
                        break;
                }
                 
            } else if (roadObject.GetType() == typeof(Coin))
            {
                (roadObject as Coin).Collision();
                SoundManager.PlaySound(SoundManagerConfig.GetSoundID(EnumSound.CoinCollected));
                // Each coin adds one through the CollectCoin event.
                CollectCoin(1);
            }
        }

        /// <summary>
        /// Tells whether an object's span of ways covers the character's current path.
        /// </summary>
        private bool IsSameWay(RoadObject roadObject)
        {
            // Path-to-way mapping is reversed: first maps to 3, second to 2, third to 1.
            int locoWayID = currentPathID == PathIDs.first ? 3 : currentPathID == PathIDs.third ? 1 : 2;

            // The object covers ways WayID through WayID plus the integer value of its way; for
            // example WayID 2 with a way value of 1 matches ways 2 and 3, so a character on the
            // second or first path is hit.
            for (int i = 0; i <= (int)roadObject.way; i++)
            {
                if (roadObject.WayID + i == locoWayID)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The animator flag is picked from the state before it becomes Death, so a mid-jump death
        /// sets DeathInJump instead of Death.
        /// </summary>
        protected virtual void EnterDeathState(ObstacleTypes obstacleType)
        {
            _animator.SetBool(State == LocoState.Jump ? "DeathInJump" : "Death", true);
            State = LocoState.Death;
            Camera.main.GetComponent<Shaker>().StartShaking();
            // Death animation flags clear after one second, but State stays Death until StartGame
            // or ContinueGame sets Idle.
            FindObjectOfType<Timer>().CustomIvoke(1f, ExitDeathState);
            if (EnterDeath != null) EnterDeath(obstacleType);
            
            SoundManager.PlaySound(SoundManagerConfig.GetSoundID(EnumSound.LocoDie));
            SoundManager.PlaySound(SoundManagerConfig.GetSoundID(EnumSound.LocoHit));
        }

        /// <summary>
        /// Clears both flags because either one may have been set by EnterDeathState.
        /// </summary>
        protected virtual void ExitDeathState()
        {
            _animator.SetBool("Death", false);
            _animator.SetBool("DeathInJump", false);
            if (ExitDeath != null) ExitDeath();
        }
        
        /// <summary>
        /// Looks up the path's sorting order in the air table while jumping and the ground table
        /// otherwise, indexed by the path enum's integer value.
        /// </summary>
        private void SetViewOrder(PathIDs pathID)
        {
            var orderInLayer = State == LocoState.Jump
                ? LevelGenerator.LevelContext.Paths.AirOrderInLayer[(int)pathID]
                : LevelGenerator.LevelContext.Paths.GroundOrderInLayer[(int)pathID];

            string bodyPath = "Body";

            // The rider sprite goes two above the lane base and the broken bike one above; with a
            // base of 20 they get 22 and 21.
            SetSortingOrder(string.Format("{0}/Loco", bodyPath), orderInLayer + 2);
            SetSortingOrder(string.Format("{0}/BikeBroken", bodyPath), orderInLayer + 1);
        }

        /// <summary>
        /// A missing child renderer is skipped without error.
        /// </summary>
        private void SetSortingOrder(string spriteRendererPath, int sortingOrder)
        {
            var spriteRenderer = View.GetComponent<SpriteRenderer>(spriteRendererPath);
            if (spriteRenderer != null)
                spriteRenderer.sortingOrder = sortingOrder;
        }

        /// <summary>
        /// Same as StartGame except that the skin's StartGame is not called, so it resumes without
        /// resetting the skin.
        /// </summary>
        public void ContinueGame()
        {
            lockControlls = false;
            State = LocoState.Idle;

            SetViewOrder(PathIDs.second);
            characterAnimation.SetMiddleGamePosition(() =>
            {
                currentPathID = PathIDs.second; 
            });
        }

        public void StartGame()
        {
            lockControlls = false;

            characterSkin.StartGame();
            State = LocoState.Idle;
            
            SetViewOrder(PathIDs.second);
            characterAnimation.SetMiddleGamePosition(() =>
            {
                currentPathID = PathIDs.second; 
            });
        }

        /// <summary>
        /// Resets the character to its menu pose and clears both death flags; it does not change
        /// State or lockControlls.
        /// </summary>
        public void StartGameCS()
        {
            _animator.SetBool("Death", false);
            _animator.SetBool("DeathInJump", false);

            characterAnimation.StartIdelAnimation();
            characterAnimation.Resuraction();
            characterAnimation.SetMenuPosition();
            
        }

        /// <summary>
        /// Locks input and sets both death flags, then moves the character to its death position.
        /// </summary>
        public void EndGameCS()
        {
            lockControlls = true;
            
            _animator.SetBool("Death", true);
            _animator.SetBool("DeathInJump", true);
            
            characterAnimation.SetDeathPosition();
        }

        void InputDispose()
        {
            if (_input == null) return;
            _input.Dispose();
            _input = null;
        }

        /// <summary>
        /// Input is released before the base disposal so its handlers stop before the view goes
        /// away.
        /// </summary>
        public override void Dispose()
        {
            InputDispose();
            _animator = null;
            base.Dispose();
        }
    }
}
