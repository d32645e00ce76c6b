/*
 * Runs a drag-and-drop puzzle page. Navigation gets a category from the tasks manager,
 * SelectCategory initialises PuzzleFactory, and LoadPuzzleTask clears the previous task before
 * loading the new layout and answer textures. OnPointerManipulation releases lifted pointers,
 * binds new pointers to the topmost free piece under them, then moves held pieces and snaps those
 * near their target. The first snap can fade the layout, and the last one cross-fades to the
 * answer, shows the title, plays the name and calls OnGameFinish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.Input;
using Assets.CyneTec.Unity3D.Layout;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.NGUI.Layout;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.StandardClassesExtended;
using Assets.CyneTec.Unity3D.Timer;
using NGUI.Scripts.UI;
using UnityEngine;
using preschoolPuzzles.Scripts.Pages.Game;
using Color = UnityEngine.Color;
using Debug = UnityEngine.Debug;
using Font = UnityEngine.Font;
using Resources = UnityEngine.Resources;

namespace preschoolPuzzles.Scripts.Pages {
    public class PuzzleGamePage : GamePageBase {
        public float SnapEpsilonDefault = 55;
        /// <summary>
        /// Length of the answer cross-fade started when the last piece snaps.
        /// </summary>
        public int AnimationDurationMilliseconds = 2000;
        /// <summary>
        /// Pointer id to the piece it drags; a piece has at most one pointer, since grabs skip
        /// pieces already in the map.
        /// </summary>
        public Dictionary<int, PuzzlePiece> ActivePointersPiecesMap = new Dictionary<int, PuzzlePiece>();
        public UILabel AnswerLabel;
        public UITexture AnswerLayoutTexture;

        /// <summary>
        /// Set while the answer cross-fade runs so ShowAnswer does not start a second one.
        /// </summary>
        private bool _animationRun;
        /// <summary>
        /// Blocks replaying the puzzle name until the current playback's duration has passed.
        /// </summary>
        private bool _canSoundPuzzleName = true;
        private Storyboard _backgroundAnimation;
        private Storyboard _piecesAlphaAnimation;

        private string _categoryName;
        public CategoriesPanel CategoriesPanel;
        public GameObject Buttons;
        private PuzzleTask _currentPuzzleTask;
        public PageBase FullVersionPage;
        private bool _isFirstPiece;
        /// <summary>
        /// Design size of the puzzle area; snap distance, texture positions and sizes are scaled
        /// from it.
        /// </summary>
        public Vector2 PuzzleLayoutSize = new Vector2(1250, 750);
        public GameObject PiecesContainer;
        public PointerManipulationReporter PointerManipulationReporter;
        public PuzzleFactory PuzzleFactory;
        public UITexture PuzzleLayoutTexture;

        public Font Font;
        public int FontSize = 80;
        private string _layoutTypeSuffix;

        private float _scaledSnapEpsilon;
        private DispatcherTimer _soundPlayTimer;

        /// <summary>
        /// Moves the factory index and reloads; LoadPuzzleTask unloads the current task first.
        /// </summary>
        public override void NextTask() {
            PuzzleFactory.IncreaseIndex();
            LoadPuzzleTask();
        }

        public override void PrevTask() {
            PuzzleFactory.DecreaseIndex();
            LoadPuzzleTask();
        }

        public override void OnNavigatedTo(object arg) {
            base.OnNavigatedTo(arg);
            // Registers this page with the tasks manager, then asks it for the category;
            // ModularioTasksManager also writes its difficulty into app options in that call.
            PreschoolPuzzlesTasksManager.SetPageBase(this);
            _categoryName = PreschoolPuzzlesTasksManager.GetCategory(arg);
            CategoriesPanel.gameObject.SetActive(true);
            CategoriesPanel.InitPanel();
            CategoriesPanel.SelectCategory(_categoryName, true);
            // Example: the default 55 with a layout coefficient of 1.5 lets pieces snap within
            // 82.5 units.
            _scaledSnapEpsilon = SnapEpsilonDefault * Stretch.FindLayoutScaleCoefficient(PuzzleLayoutSize);
            _canSoundPuzzleName = true;
            // Paired with the removal in OnNavigatedFrom; without it every visit would add another
            // handler and each event would run once per visit.
            PointerManipulationReporter.Manipulated +=
                OnPointerManipulation;
            SelectCategory(_categoryName);
            Debug.Log("Category:" + _categoryName);
        }

        public override void OnNavigatedFrom() {
            _canSoundPuzzleName = false;
            Application.AppMediaPlayer.StopAllSounds();
            Application.AppMediaPlayer.Clear();
            PointerManipulationReporter.Manipulated -=
                OnPointerManipulation;
            // Dropping the bindings keeps a drag in progress from carrying over to the next visit.
            ActivePointersPiecesMap.Clear();
            base.OnNavigatedFrom();
        }

        protected override void Start() {
            base.Start();
            AnswerLabel.trueTypeFont = Font;
            AnswerLabel.fontSize = FontSize;
            var defaultResolution = new Vector2(640, 480);
            // Font size is scaled from a 640x480 reference; a coefficient of 2 turns the default
            // 80 into 160.
            var scaleCoefficient = Stretch.FindScaleCoefficientUniformToFill(Stretch.ScreenSize, defaultResolution);
            AnswerLabel.fontSize = (int) (AnswerLabel.fontSize*scaleCoefficient);
            CategoriesPanel.OnChangeCategory += SelectCategory;
            CategoriesPanel.FullVersionPage = FullVersionPage;
            CategoriesPanel.OnOpenAction = () => { Buttons.SetActive(true); };
            // Tapping the answer text or image replays the name, but only once the puzzle is
            // solved.
            AnswerLabel.gameObject.AddComponent<UIButtonSimple>().Click += SoundNameIfPuzzleSolved;
            AnswerLayoutTexture.gameObject.AddComponent<UIButtonSimple>().Click += SoundNameIfPuzzleSolved;
        }

        private void SelectCategory(string category) {
            _categoryName = category;
            // The default manager returns an empty name; ModularioTasksManager returns its
            // configured one.
            var puzzle = PreschoolPuzzlesTasksManager.GetPuzzle(category);
            PuzzleFactory.Init(category, puzzle);
            PuzzleFactory.PiecesContainer = PiecesContainer;
            _layoutTypeSuffix = Application.AppOptions.DisplayInnerBordes ? "_layout" : "_outline";
            LoadPuzzleTask();
            CategoriesPanel.SelectCategory(_categoryName, false);
        }

        private void UnloadPuzzleTask() {
            Application.AppMediaPlayer.StopAllSounds();
            // Back to the unsolved state: buttons shown, no title, the opaque layout (depth 2)
            // over the hidden answer (depth 1).
            Buttons.SetActive(true);
            AnswerLabel.text = string.Empty;
            AnswerLayoutTexture.depth = 1;
            PuzzleLayoutTexture.depth = 2;
            AnswerLayoutTexture.alpha = 0;
            PuzzleLayoutTexture.alpha = 1;
            // Stopping both storyboards keeps a running fade from writing alphas onto the next
            // task.
            if (_backgroundAnimation != null) {
                _backgroundAnimation.Stop();
            }
            if (_piecesAlphaAnimation != null) {
                _piecesAlphaAnimation.Stop();
            }

            _animationRun = false;
            // Nothing is released on the first load, when no task exists yet; afterwards piece
            // textures are dropped before their views are removed and both page textures unloaded.
            if (_currentPuzzleTask != null) {
                if (_currentPuzzleTask.Pieces.Count != 0) {
                    foreach (var piece in _currentPuzzleTask.Pieces) {
                        if (piece.View != null) {
                            piece.View.mainTexture = null;
                            piece.View = null;
                        }
                    }
                    PiecesContainer.RemoveAllChild();
                }
                EntryPointBase.ResourcesLoader.Unload(AnswerLayoutTexture.mainTexture);
                EntryPointBase.ResourcesLoader.Unload(PuzzleLayoutTexture.mainTexture);
                Resources.UnloadUnusedAssets();
            }
        }

        private void LoadPuzzleTask() {
            UnloadPuzzleTask();
            // Re-arms the background fade for this task's first snap.
            _isFirstPiece = true;
            var relativeCategoryPath = "Images/Puzzles/" + _categoryName;
            // Textures sit under Images/Puzzles/<category>: the answer under the task name, the
            // layout under the name plus "_layout" or "_outline".
            _currentPuzzleTask = PuzzleFactory.CreateTask(Application.AppOptions.TruecolorMode, relativeCategoryPath);
            AnswerLayoutTexture.LoadTexture(relativeCategoryPath + "/" + _currentPuzzleTask.Name);
            PuzzleLayoutTexture.LoadTexture(relativeCategoryPath + "/" + _currentPuzzleTask.Name + _layoutTypeSuffix);
            SetAnswerImagePosition(PuzzleLayoutTexture);
            SetAnswerImagePosition(AnswerLayoutTexture);
            // Sizing follows both LoadTexture calls because SetAnswerImageSize reads
            // PuzzleLayoutTexture.mainTexture for both textures.
            SetAnswerImageSize(PuzzleLayoutTexture);
            SetAnswerImageSize(AnswerLayoutTexture);
            if (_backgroundAnimation != null) {
                Destroy(_backgroundAnimation);
            }
            // A fade destroyed midway leaves a lowered alpha, so the colour is reset to opaque
            // white.
            PuzzleLayoutTexture.color = Color.white;
            Resources.UnloadUnusedAssets();
        }

        private void SetAnswerImagePosition(UITexture uiTexture) {
            var scaleCoefficient = Stretch.FindScaleCoefficientUniform(Stretch.ScreenSize, PuzzleLayoutSize);
            // Negating y below makes a larger Offset.y move the texture down. Example: layout
            // 1250x750, Offset (100, 50), coefficient 1 gives origin (-525, -325) and position
            // (-525, 325).
            var origin = -PuzzleLayoutSize*0.5f + _currentPuzzleTask.Offset;
            var relativeByOrigin = origin*scaleCoefficient;
            var newPosition = new Vector2(relativeByOrigin.x, -relativeByOrigin.y);
            uiTexture.transform.localPosition = newPosition;
        }

        private void SetAnswerImageSize(UITexture uiTexture) {
            var scaleCoefficient = Stretch.FindScaleCoefficientUniform(Stretch.ScreenSize, PuzzleLayoutSize);
            // Both textures take PuzzleLayoutTexture's pixel size: a 500x300 texture, screen scale
            // 1 and resize coefficient 0.5 give 1000x600.
            scaleCoefficient /= PuzzleFactory.ResourcesResizingCoeff;
            int width = (int) (PuzzleLayoutTexture.mainTexture.width*scaleCoefficient);
            int height = (int) (PuzzleLayoutTexture.mainTexture.height*scaleCoefficient);
            uiTexture.width = width;
            uiTexture.height = height;
        }

        private void StartBackgroundAnimation() {
            if (_backgroundAnimation != null) {
                Destroy(_backgroundAnimation);
            }
            // Fades the layout colour alpha from 1 to 0 over three seconds; the storyboard
            // destroys itself on completion, and a task change destroys it early.
            _backgroundAnimation = gameObject.AddComponent<Storyboard>();
            var fadeAnimation = new DoubleAnimation {
                Duration = TimeSpan.FromSeconds(3),
                From = 1,
                To = 0
            };
            fadeAnimation.Tick += alpha => { PuzzleLayoutTexture.color = new Color(1.0f, 1.0f, 1.0f, (float) alpha); };
            _backgroundAnimation.Children.Add(fadeAnimation);
            _backgroundAnimation.Completed += (sender, args) => {
                if (_backgroundAnimation != null) {
                    Destroy(_backgroundAnimation);
                }
            };
            _backgroundAnimation.Begin();
        }

        private void SoundNameIfPuzzleSolved(object sender, EventArgs args) {
            if (_currentPuzzleTask != null && _currentPuzzleTask.IsPuzzleSolved()) {
                SoundPuzzleName();
            }
        }

        private void ShowAnswer(float durationMilisec, Action callback) {
            Buttons.SetActive(true);
            // Raised above the layout's depth 2 before the guard, so a repeated call still keeps
            // the answer on top.
            AnswerLayoutTexture.depth = 3;
            if (_animationRun) {
                return;
            }
            _animationRun = true;
            if (_piecesAlphaAnimation != null) {
                Destroy(_piecesAlphaAnimation);
            }
            _piecesAlphaAnimation = gameObject.AddComponent<Storyboard>();
            var duration = TimeSpan.FromMilliseconds(durationMilisec);
            var alphaAnimation = new DoubleAnimation {From = 0, To = 1, Duration = duration};
            // At value 0.25 the layout and every piece sit at alpha 0.75 and the answer at 0.25.
            alphaAnimation.Tick += value => {
                var reversedValue = 1 - (float) value;
                PuzzleLayoutTexture.alpha = reversedValue;
                foreach (var puzzlePiece in _currentPuzzleTask.Pieces)
                {
                    puzzlePiece.View.alpha = reversedValue;
                }
                AnswerLayoutTexture.alpha = (float) value;
            };
            _piecesAlphaAnimation.Children.Add(alphaAnimation);
            EventHandler storyboardOnCompleted = (sender, args) => {
                if (callback != null) {
                    callback();
                }
            };
            _piecesAlphaAnimation.Completed += storyboardOnCompleted;
            _piecesAlphaAnimation.Completed += (sender, args) => {
                SoundPuzzleName();
                AnswerLabel.text = _currentPuzzleTask.Title;
                _animationRun = false;
                _piecesAlphaAnimation.Completed -= storyboardOnCompleted;
                // ModularioTasksManager shows rewards here; the default manager does nothing.
                PreschoolPuzzlesTasksManager.OnGameFinish();
            };
            _piecesAlphaAnimation.Begin();
            Application.AppMediaPlayer.PlayComplementSound();
        }

        private void OnPointerManipulation(object sender, List<Pointer> pointers) {
            // An empty list re-enables the categories panel; any pointer activity disables it and
            // closes it if open.
            if (pointers.Count == 0) {
                CategoriesPanel.Enable = true;
                return;
            }
            if (CategoriesPanel.IsOpened) {
                CategoriesPanel.Enable = false;
                CategoriesPanel.CloseAnimation();
            }
            // Order matters: lifted pointers free their pieces first, then new pointers grab, then
            // held pieces move, so a grab made on a Move event also moves its piece in the same
            // call.
            RemoveUpPointers(pointers);
            AddNewActivePointers(pointers);
            MoveActivePieces(pointers);
        }

        private void MoveActivePieces(IEnumerable<Pointer> pointers) {
            var activePointerIds = ActivePointersPiecesMap.Keys.ToList();
            // Only Move pointers already bound are moved; a Down that just grabbed waits for its
            // first Move.
            var movedPointers =
                pointers.Where(p => p.Action == PointerActionEnum.Move && activePointerIds.Contains(p.Id));
            foreach (var pointer in movedPointers) {
                var piece = ActivePointersPiecesMap[pointer.Id];
                // The snap check uses the position this move has just reached, so a drag ending
                // inside the distance snaps at once.
                piece.MoveTo(pointer.Position + piece.HookDelta);
                if (!piece.IsNearlyDestinationPosition(_scaledSnapEpsilon)) {
                    continue;
                }
                // Removing the mapping below ends the drag though the finger is still down, and a
                // snapped piece is no longer offered for grabbing.
                piece.Snap();
                if (Application.AppOptions.HideBackground && _isFirstPiece) {
                    _isFirstPiece = false;
                    StartBackgroundAnimation();
                }
                Application.AppMediaPlayer.PlaySnapingSound();
                if (_currentPuzzleTask.IsPuzzleSolved()) {
                    ShowAnswer(AnimationDurationMilliseconds, null);
                }
                ActivePointersPiecesMap.Remove(pointer.Id);
            }
        }

        private void AddNewActivePointers(IEnumerable<Pointer> pointers) {
            var activePointerIds = ActivePointersPiecesMap.Keys.ToList();
            // A Move counts as well as a Down, so a finger that missed can pick up a piece by
            // sliding onto it.
            var newPointers =
                pointers.Where(p => !activePointerIds.Contains(p.Id) &&
                                    (p.Action == PointerActionEnum.Down || p.Action == PointerActionEnum.Move));
            foreach (var pointer in newPointers) {
                var activePieces = ActivePointersPiecesMap.Values.ToList();
                // Where pieces overlap, the highest depth is tried first, so the topmost piece
                // under the pointer is taken.
                var free = _currentPuzzleTask.Pieces.Where(p => !activePieces.Contains(p) && !p.IsSnapped)
                    .OrderByDescending(p => p.View.depth);
                foreach (var piece in free) {
                    if (piece.IsPointerNearly(pointer)) {
                        ActivePointersPiecesMap.Add(pointer.Id, piece);
                        UpdatedPiecesDepth(piece);
                        piece.HookDelta = piece.GetDelta(pointer.Position);
                        if (Buttons.activeSelf) {
                            Buttons.SetActive(false);
                        }
                        // This return leaves the whole method, so at most one new pointer binds
                        // per event; the rest are tried again on their next Move.
                        return;
                    }
                }
            }
        }

        private void RemoveUpPointers(IEnumerable<Pointer> pointers) {
            var activePointerIds = ActivePointersPiecesMap.Keys.ToList();
            // A lifted pointer only drops its binding; the piece stays where it was, unsnapped,
            // and can be grabbed again.
            var removePointers = pointers.Where(p => p.Action == PointerActionEnum.Up).ToList();
            foreach (var pointer in removePointers) {
                if (activePointerIds.Contains(pointer.Id)) {
                    ActivePointersPiecesMap.Remove(pointer.Id);
                }
            }
        }

        /// <summary>
        /// Puts the grabbed piece on top, then renumbers all depths from PieceMinDepth (10) up in
        /// the same order. With depths 10, 11, 12, grabbing the piece at 10 gives 11, 12, 13 and
        /// then 10, 11, 12, with the grabbed piece on top.
        /// </summary>
        private void UpdatedPiecesDepth(PuzzlePiece activePiece) {
            int maxDepth = _currentPuzzleTask.Pieces[0].View.depth;
            for (int i = 1; i < _currentPuzzleTask.Pieces.Count; i++) {
                if (_currentPuzzleTask.Pieces[i].View.depth > maxDepth) {
                    maxDepth = _currentPuzzleTask.Pieces[i].View.depth;
                }
            }
            activePiece.View.depth = maxDepth + 1;
            var piecesByDepth = _currentPuzzleTask.Pieces.OrderBy(p => p.View.depth).ToList();
            for (int i = 0; i < piecesByDepth.Count; i++) {
                piecesByDepth[i].View.depth = PuzzleFactory.PieceMinDepth + i;
            }
        }

        private void SoundPuzzleName() {
            if (!_canSoundPuzzleName) {
                return;
            }
            var categoryResourcePath = "Puzzles/" + _categoryName;
            Debug.Log("sounds/" + categoryResourcePath + "/" + _currentPuzzleTask.Name);
            var fullSoundPath = categoryResourcePath + "/" + _currentPuzzleTask.Name;
            Application.AppMediaPlayer.PlaySound(fullSoundPath);
            _canSoundPuzzleName = false;
            TimeSpan soundDuration = Application.AppMediaPlayer.GetSoundDuration(fullSoundPath);
            // Any earlier timer is stopped and destroyed so only one re-enable is pending.
            if (_soundPlayTimer != null) {
                _soundPlayTimer.Stop();
                Destroy(_soundPlayTimer);
            }
            _soundPlayTimer = gameObject.AddComponent<DispatcherTimer>();
            _soundPlayTimer.DestroyOnDisable = true;
            _soundPlayTimer.IsLooped = false;
            // A one-shot timer for the sound's length sets the flag back, so the name can replay
            // only after it finishes.
            _soundPlayTimer.Interval = soundDuration;
            _soundPlayTimer.Tick += (sender, args) => {
                _canSoundPuzzleName = true;
            };
            _soundPlayTimer.Begin();
        }
    }
}
