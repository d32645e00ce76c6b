/*
 * Runs the puzzle screen. It loads a category's picture tasks and lays the pieces out in two
 * columns. Pointers drag the pieces until each comes close enough to its target and snaps, and
 * then the page cross-fades to the full picture and plays its name. Tasks come from a
 * PuzzleTaskFactory built per category, and NextTask, PrevTask and category changes all go through
 * LoadPuzzleTask, which first unloads the previous task. Pointer input arrives through the
 * PointerManipulationReporter's Manipulated event, subscribed while the page is shown and dropped
 * on navigation away. The _focusedPieces map, the pieces' snapped flags and _animationRun together
 * decide what each pointer event does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Classes.Application;
using Assets.Classes.Models;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Input;
using Assets.CyneTec.Unity3D.Layout;
using Assets.CyneTec.Unity3D.Media;
using Assets.CyneTec.Unity3D.NativePlugins;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.StandardClassesExtended;
using Assets.CyneTec.Unity3D.Timer;
using preschoolPuzzles.Scripts;
using UnityEngine;

namespace Assets.Classes.Pages
{
	public class GamePage : GamePageBase
	{
		/// <summary>
		/// Length in milliseconds of the cross-fade to the answer picture, passed to ShowAnswer
		/// when the last piece snaps.
		/// </summary>
		private const int ShowAnimationDuration = 2000;

		/// <summary>
		/// Maps a pointer id to the piece that pointer is dragging. An id present here counts as
		/// claimed, so it neither grabs another piece nor is tested again until it is removed on
		/// Up, on sliding off the piece, on snapping or on task unload.
		/// </summary>
		private readonly Dictionary<int, PuzzlePiece> _focusedPieces = new Dictionary<int, PuzzlePiece>();
		private PuzzleTaskFactory _puzzleTaskFactory;
		private INativePlugin _nativePlagin;        
		private PuzzleTask _currentPuzzleTask;
		/// <summary>
		/// True while the answer cross-fade runs; it blocks a second reveal and the tap that
		/// replays the name.
		/// </summary>
		private bool _animationRun;
		private Storyboard _backgroundAnimation;
		private Storyboard _answerAnimation;
		/// <summary>
		/// Either "_layout" or "_outline", appended to the task name to pick which background image
		/// shows where the pieces go.
		/// </summary>
		private string _layoutTypeSuffix;
		/// <summary>
		/// Cleared when the name sound starts and set again by _soundPlayTimer, so taps during
		/// playback do not restart the sound.
		/// </summary>
		private bool _canSoundPuzzleName = true;
		private string _categoryName;
		/// <summary>
		/// True until the first piece of the current task snaps; that snap may start the background
		/// fade.
		/// </summary>
		private bool _isFirstPiece;
		private DispatcherTimer _soundPlayTimer;

		public UITexture AnswerLayoutTexture;
		public UITexture PuzzleLayoutTexture;
		public UILabel AnswerLabel;
		public UIFont RussianFont;
		public GameObject Controls;
		public GameObject PiecesContainer;
		public CategoriesPanel CategoriesPanel;
		public PageBase FullVersionPage;

		public override void NextTask()
		{
			_puzzleTaskFactory.CurrentTaskIndex++;

			LoadPuzzleTask();
		}

		public override void PrevTask()
		{
			_puzzleTaskFactory.CurrentTaskIndex--;
			// LoadPuzzleTask reads the index back through the factory rather than keeping it here, so
			// any clamping or wrapping done by the setter applies to the task that gets loaded.
			LoadPuzzleTask();
		}

		private void UnloadPuzzleTask()
		{
			_focusedPieces.Clear();
			Application.Application.MediaPlayer.StopAllSounds();
			AnswerLabel.text = string.Empty;
			// Returns to the puzzle state: the outline sits above the answer picture and the
			// answer is invisible, undoing what ShowAnswer set.
			AnswerLayoutTexture.depth = 1;
			PuzzleLayoutTexture.depth = 2;
			AnswerLayoutTexture.alpha = 0;
			PuzzleLayoutTexture.alpha = 1;
			Controls.SetActive(true);

			if (_answerAnimation != null)
			{
				_answerAnimation.Stop();
			}
			// Reset even when no animation existed, so the next solved task can run ShowAnswer
			// again.
			_animationRun = false;

			// On the very first load there is no task yet, so nothing is released.
			if (_currentPuzzleTask != null)
			{
				if (_currentPuzzleTask.Pieces.Count > 0)
				{
					foreach (var piece in _currentPuzzleTask.Pieces)
					{
						if (piece.ImageTexture != null)
						{
							// Textures are detached from the piece widgets before the children are
							// removed, so the unload calls below can release them.
							piece.ImageTexture.mainTexture = null;
							piece.ImageTexture = null;
						}
					}

					PiecesContainer.RemoveAllChild();
				}
				Resources.UnloadAsset(AnswerLayoutTexture.mainTexture);
				Resources.UnloadAsset(PuzzleLayoutTexture.mainTexture);
				Resources.UnloadUnusedAssets();
			}
		}

		private void LoadPuzzleTask()
		{
			// Unloading first stops a running reveal animation and clears pointer captures, so no
			// handler touches pieces of the previous task; the next task is taken after it.
			UnloadPuzzleTask();
			_currentPuzzleTask = _puzzleTaskFactory.GetCurrentPuzzleTask();
			_isFirstPiece = true;
			AnswerLayoutTexture.LoadTexture("Images/Puzzles/" + _currentPuzzleTask.Name);
			// Both images are scaled by their own scale times the coefficient for
			// PuzzlePiece.PuzzleLayoutSize, so the outline and the answer line up.
			AnswerLayoutTexture.SetScale(AnswerLayoutTexture.mainTexture.GetScale() * Stretch.FindLayoutScaleCoefficient(PuzzlePiece.PuzzleLayoutSize));
			PuzzleLayoutTexture.LoadTexture("Images/Puzzles/" + _currentPuzzleTask.Name + _layoutTypeSuffix);
			PuzzleLayoutTexture.SetScale(PuzzleLayoutTexture.mainTexture.GetScale()*Stretch.FindLayoutScaleCoefficient(PuzzlePiece.PuzzleLayoutSize));
			// Sorting by order first makes index i in the attach loop and the positioning loop
			// refer to the same piece.
			_currentPuzzleTask.Pieces.Sort(PuzzlePiece.ComparePuzzlesByOrder);

			for (var i = 0; i < _currentPuzzleTask.Pieces.Count; i++)
			{
				// In truecolor mode each piece is attached with the answer picture as an extra
				// argument; otherwise only the container is passed.
				if (Application.Application.AppOptions.TruecolorMode)
				{
					_currentPuzzleTask.AttachPuzzleTextureTo(AnswerLayoutTexture, PiecesContainer, i, Vector2.zero, true);
				}
				else
				{
					_currentPuzzleTask.AttachPuzzleTextureTo(PiecesContainer, i, Vector2.zero);	
				}				
			}

			// The tallest piece plus one pixel is the row step. Max throws on an empty list, so a
			// task must have at least one piece here.
			var piecesMaxHeight = _currentPuzzleTask.Pieces.Max(p => p.ImageTexture.height);
			var halfPiecesCount = _currentPuzzleTask.Pieces.Count / 2;
			// With an odd count the left column gets the extra piece: 5 pieces give half 2 and a
			// left column of 3, while 4 pieces give 2 and 2.
			var leftColumnPiecesCount = _currentPuzzleTask.Pieces.Count % 2 == 0
				? halfPiecesCount
				: halfPiecesCount + 1;
			
			// Both offsets scale with the screen width: on an 800-pixel-wide screen they are 80
			// and 200.
			var positions = _currentPuzzleTask.GeneratePositions(new Vector2(Screen.width*0.1f, Screen.width*0.25f), piecesMaxHeight + 1, leftColumnPiecesCount);

			foreach (var p in _currentPuzzleTask.Pieces)
			{
				// Every piece starts unsnapped so that grabbing and IsPuzzleSolved see a fresh
				// task.
				p.IsPieceSnapped = false;
			}

			for (var i = 0; i < _currentPuzzleTask.Pieces.Count; i++)
			{
				_currentPuzzleTask.Pieces[i].ImageTexture.SetPosition(positions[i]);
			}

			// A fade left over from the previous task is removed, and the outline is made fully
			// opaque again.
			if (_backgroundAnimation != null)
			{
				Destroy(_backgroundAnimation);
			}

			PuzzleLayoutTexture.color = Color.white;
			// Re-sorted by layer, which is the order IsFindPuzzleToAttach tests pieces in, so the
			// first hit in this order is the piece grabbed.
			_currentPuzzleTask.Pieces.Sort(PuzzlePiece.ComparePuzzlesByLayer);
			Resources.UnloadUnusedAssets();
		}

		/// <summary>
		/// Fades the outline image over three seconds starting from alpha 1. The storyboard is an
		/// added component that destroys itself on completion.
		/// </summary>
		private void StartBackgroundAnimation()
		{
			if (_backgroundAnimation != null)
			{
				Destroy(_backgroundAnimation);
			}

			_backgroundAnimation = gameObject.AddComponent<Storyboard>();
			var alphaAnim = new DoubleAnimation() { Duration = TimeSpan.FromSeconds(3), From = 1 };
			alphaAnim.Tick +=
				(alpha =>
				{					
					 PuzzleLayoutTexture.color = new Color(1, 1, 1, (float)alpha);
				});
			_backgroundAnimation.Children.Add(alphaAnim);
			_backgroundAnimation.Completed += (sender, args) =>
				{
					if (_backgroundAnimation != null)
					{
						Destroy(_backgroundAnimation);
					}
				};
			_backgroundAnimation.Begin();
		}

		/// <summary>
		/// Stops sounds and detaches from pointer events so the page does not react while hidden.
		/// </summary>
		public override void OnNavigatedFrom()
		{
			base.OnNavigatedFrom();
			Application.Application.MediaPlayer.StopAllSounds();
			Application.Application.MediaPlayer.Clear();
			UnfollowManipulationReporter();
		}

		public override void OnNavigatedTo(object arg)
		{
			base.OnNavigatedTo(arg);
			// Subscribes before the argument check, so input works even without new args.
			// SelectCategory subscribes again, but FollowManipulationReporter removes the handler
			// first, leaving only one.
			FollowManipulationReporter();
			var args = arg as GamePageNavigationsArgs;
			if (args == null)
			{
				return;
			}
			SelectCategory(args.Category);

			if (Application.Application.IsRussionVersion())
			{
				AnswerLabel.bitmapFont = RussianFont;
			}
		}

		/// <summary>
		/// Builds a new factory for the category and reads the inner-borders option at that moment,
		/// so an option change takes effect on the next category selection.
		/// </summary>
		private void SelectCategory(string category)
		{
			_categoryName = category;
			_puzzleTaskFactory = new PuzzleTaskFactory(_categoryName);
			_layoutTypeSuffix = Application.Application.AppOptions.DisplayInnerBordes ? "_layout" : "_outline";
			LoadPuzzleTask();
			FollowManipulationReporter();
			CategoriesPanel.SelectCategory(_categoryName, false);
		}

		public override void OnNavigatedToCompleted()
		{
			base.OnNavigatedToCompleted();
			Debug.Log("args.Category:"+_categoryName);
			// Selects the category in the panel again, this time with true, once navigation has
			// completed; SelectCategory passes false.
			CategoriesPanel.SelectCategory(_categoryName, true);
		}

		protected override void Awake()
		{
			base.Awake();
			var virtualResolution = new Vector2(640, 480);

			// Scales the label by the uniform-to-fill factor between the screen size and a 640x480
			// design resolution.
			var labelScale = Stretch.FindScaleCoefficientUniformToFill(Stretch.ScreenSize, virtualResolution);
			
			AnswerLabel.transform.localScale *= labelScale;
			
		}

		protected override void Start()
		{
			base.Start();
			_nativePlagin = new NativePluginFactory().GetNativePlugin();
			CategoriesPanel.OnChangeCategory += OnChangeCategory;
			CategoriesPanel.FullVersionPage = FullVersionPage;
			CategoriesPanel.OnOpenAction = () => { Controls.SetActive(true); };
		}

		private void OnChangeCategory(string categoryName)
		{
			SelectCategory(categoryName);
		}

		/// <summary>
		/// Controls and the answer depth are set before the guard, so a repeat call during the fade
		/// keeps the answer on top without starting a second fade.
		/// </summary>
		private void ShowAnswer(float durationMilisec, Action callback)
		{
			Controls.SetActive(true);
			AnswerLayoutTexture.depth = 3;
			if (_animationRun)
			{
				return;
			}
			_animationRun = true;
			if (_answerAnimation != null)
			{
				Destroy(_answerAnimation);
			}
			_answerAnimation = gameObject.AddComponent<Storyboard>();
			var storyboard = _answerAnimation;
			var duration = TimeSpan.FromMilliseconds(durationMilisec);
			var alphaAnim = new DoubleAnimation() { To = 1, Duration = duration };

			// The tick value rises towards 1: at 0.25 the outline and the pieces sit at alpha 0.75
			// and the answer at 0.25.
			alphaAnim.Tick += value =>
				{
					var piecesAlpha = 1 - (float)value;
					PuzzleLayoutTexture.alpha = piecesAlpha;
					
					foreach (var piece in _currentPuzzleTask.Pieces)
					{
						piece.ImageTexture.alpha = piecesAlpha;
					}					
					
					AnswerLayoutTexture.alpha = (float)value;
			   };

			storyboard.Children.Add(alphaAnim);
			// The callback is kept in a variable so the later handler can unsubscribe it. Handlers
			// run in the order added, so the callback runs once, before the name plays and the
			// label is set.
			EventHandler storyboardOnCompleted = (sender, args) =>
				{
					if (callback != null)
					{
						callback.Invoke();
					}
				};
			storyboard.Completed += storyboardOnCompleted;
			storyboard.Completed += (sender, args) =>
				{
					SoundPuzzleName();
					AnswerLabel.text = _currentPuzzleTask.Title;
					_animationRun = false;
					storyboard.Completed -= storyboardOnCompleted;
				};
			storyboard.Begin();
			// The complement sound plays as the fade starts; the name plays only when it ends.
			Application.Application.MediaPlayer.PlayComplementSound();
		}

		private bool IsPointInvolved(int identifier)
		{
			return _focusedPieces.ContainsKey(identifier);
		}

		/// <summary>
		/// _focusedPieces.Add throws on an id that is already present, which the IsPointInvolved
		/// check in OnPointerManipulation avoids.
		/// </summary>
		private void AttachPointToPuzzle(PuzzlePiece piece, Pointer point)
		{
			// null is posible
			if (piece != null)
			{
				// A null piece is still recorded in _focusedPieces, so the pointer stays claimed
				// and cannot pick up another piece later in the same gesture.
				piece.DirectPointsDictionary.Add(point.Id, point);
			}

			_focusedPieces.Add(point.Id, piece);
		}

		private void DetachPointFromPuzzle(PuzzlePiece piece, Pointer point)
		{
			if (piece != null)
			{
				piece.RemoveById(point.Id);
			}
			// Removing an id that is absent from the dictionary does nothing.
			_focusedPieces.Remove(point.Id);
		}

		private bool IsFindPuzzleToAttach(Pointer point)
		{
			// Shifts the pointer so the origin is the screen centre, the frame piece positions
			// use: on a 1024x768 screen a touch at (512, 384) becomes (0, 0).
			var touchPosition = (Vector2)point.Position - Stretch.ScreenSize / 2;
			for (var index = 0; index < _currentPuzzleTask.Pieces.Count; index++)
			{
				var piece = _currentPuzzleTask.Pieces[index];
				// Snapped pieces stay put; only loose pieces under the touch can be grabbed.
				if (piece.IsPieceSnapped || !IsNearlyTouchPoint(piece.ImageTexture, touchPosition))
				{
					continue;
				}
				AttachPointToPuzzle(piece, point);
				_currentPuzzleTask.ForwardPiceByIndex(index);
				// While a piece is held the controls are hidden and the outline drops to depth 1.
				Controls.SetActive(false);
				PuzzleLayoutTexture.depth = 1;
				return true;
			}
			return false;
		}

		private void FollowManipulationReporter()
		{
			// Without this component nothing is subscribed and the page gets no input.
			var manipulationReporter = gameObject.GetComponent<PointerManipulationReporter>();

			if (manipulationReporter != null)
			{
				manipulationReporter.Manipulated -= OnPointerManipulation;
				manipulationReporter.Manipulated += OnPointerManipulation;
			}
		}

		private void UnfollowManipulationReporter()
		{
			var manipulationReporter = gameObject.GetComponent<PointerManipulationReporter>();

			if (manipulationReporter != null)
			{
				manipulationReporter.Manipulated -= OnPointerManipulation;
			}
		}

		/// <summary>
		/// Tests the pointer's stored previous position, not the new one, against the piece. If the
		/// pointer has slid off, it is released and the move is ignored. A piece with no record of
		/// the pointer counts as in bounds.
		/// </summary>
		private bool IsPieceInScreenBounds(PuzzlePiece piece, Pointer point)
		{
			var focusedPoint = piece.FindPointerById(point.Id);
			if (focusedPoint == null)
			{
				return true;
			}
			var touchPosition = (Vector2)focusedPoint.Position - Stretch.ScreenSize / 2;

			if (!IsNearlyTouchPoint(piece.ImageTexture, touchPosition))
			{
				DetachPointFromPuzzle(piece, point);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Tests each axis on its own, so a drag blocked in x still moves in y: drag (10, -5) with
		/// x blocked gives (0, -5), sliding the piece along the edge.
		/// </summary>
		private Vector3 NormalizeDragOffsets(PuzzlePiece piece, Vector3 drag)
		{
			var transXOnly = new Vector3(drag.x, 0);
			var transYOnly = new Vector3(0, drag.y);
			var result = Vector3.zero;

			//Insert check for screen space only
			if (IsPieceInScreen(piece.ImageTexture.GetPosition() - transXOnly, piece.ImageTexture))
			{
				result.x = transXOnly.x;
			}
			else
			{
				Debug.Log("not in screen by x");
			}
			if (IsPieceInScreen(piece.ImageTexture.GetPosition() - transYOnly, piece.ImageTexture))
			{
				result.y = transYOnly.y;
			}
			else
			{
				Debug.Log("not in screen by y");
			}
			return result;
		}

		private void OnPointerManipulation(object sender, List<Pointer> points)
		{
			// Any touch closes an open category panel first.
			if (CategoriesPanel.IsOpened)
			{
				CategoriesPanel.CloseAnimation();
			}
			foreach (var point in points)
			{
				var action = point.Action;
				// Tapping a solved picture replays its name. The break also skips the remaining
				// pointers in this batch.
				if (action == PointerActionEnum.Down && _currentPuzzleTask.IsPuzzleSolved() && !_animationRun)
				{
					SoundPuzzleName();
					break;
				}

				// An unclaimed pointer that presses or moves onto a loose piece grabs it; that
				// event only grabs, and movement starts with the next event.
				if ((action == PointerActionEnum.Move || action == PointerActionEnum.Down) &&	!IsPointInvolved(point.Id) && IsFindPuzzleToAttach(point))
				{
					continue;
				}
				
				// An unclaimed pointer that hit no piece gets null here and is ignored.
				var piece = IsPointInvolved(point.Id) ? _focusedPieces[point.Id] : null;
				
				if (piece == null)
				{
					continue;
				}

				if (action == PointerActionEnum.Up)
				{
					DetachPointFromPuzzle(piece, point);
				}
				else if (action == PointerActionEnum.Move && IsPointInvolved(point.Id))
				{
					if (!IsPieceInScreenBounds(piece, point))
					{
						continue;
					}

					// drag is old minus new, so subtracting it moves the piece by new minus old.
					// ReplacePointer stores the new position for the next move.
					var drag = piece.FindPointerById(point.Id).Position - point.Position;
					piece.ReplacePointer(point);
					piece.ImageTexture.transform.localPosition -= NormalizeDragOffsets(piece, drag);

					// A piece snaps only once it is closer than
					// PuzzlePiece.PuzzleDestanationEpsilon to its target. Its pointer is then
					// released, so further moves of that pointer do nothing.
					if (piece.FindDistanceToDestanationPoint() >= PuzzlePiece.PuzzleDestanationEpsilon)
					{
						continue;
					}

					piece.SnapPiece();
					_focusedPieces.Remove(point.Id);

					// With HideBackground on, the first snap of each task starts fading the
					// outline.
					if (Application.Application.AppOptions.HideBackground && _isFirstPiece)
					{
						_isFirstPiece = false;
						StartBackgroundAnimation();
					}

					Application.Application.MediaPlayer.PlaySnapingSound();

					if (_currentPuzzleTask.IsPuzzleSolved())
					{
						ShowAnswer(ShowAnimationDuration,null);
					}
				}
			}
		}

		/// <summary>
		/// Plays the task's name sound and blocks further calls until a one-shot timer, set to the
		/// sound's duration, fires. Any earlier timer is stopped and destroyed first.
		/// </summary>
		private void SoundPuzzleName()
		{
			if (!_canSoundPuzzleName)
			{
				return;
			}

			Debug.Log("sound Puzzles/" + _currentPuzzleTask.Name);
			var soundName = "Puzzles/" + _currentPuzzleTask.Name;
			Application.Application.MediaPlayer.PlaySound(soundName);
			_canSoundPuzzleName = false;

			var duration = Application.Application.MediaPlayer.GetSoundDuration(soundName);

			if (_soundPlayTimer != null)
			{
				_soundPlayTimer.Stop();
				Destroy(_soundPlayTimer);
			}

			_soundPlayTimer = gameObject.AddComponent<DispatcherTimer>();
			_soundPlayTimer.DestroyOnDisable = true;
			_soundPlayTimer.IsLooped = false;
			_soundPlayTimer.Interval = duration;
			_soundPlayTimer.Tick += (sender, args) => { _canSoundPuzzleName = true; };
			_soundPlayTimer.Begin();
		}

		private static bool IsPieceInScreen(Vector2 origin, UITexture piece)
		{
			// Origin is the piece's upper-left corner in centre-based coordinates with y up, and
			// this corner is the lower-right one. On an 800-wide screen an origin.x of -410 fails
			// because it is below -400.
			var topRight = new Vector2(origin.x + piece.width, origin.y - piece.height);

			if (origin.x < -Screen.width * 0.5
				|| origin.y > Screen.height * 0.5
				|| topRight.x > Screen.width * 0.5
				|| topRight.y < -Screen.height * 0.5)
			{
				return false;
			}

			return true;
		}

		private static bool IsNearlyTouchPoint(UITexture piece, Vector3 touchPosition)
		{
			var left = (Vector2)piece.GetPosition();
			var scale = piece.GetScale();
			// The rectangle hangs down from the piece position, with its width and height taken
			// from GetScale. A touch counts only strictly inside it, so edges are excluded.
			var rect = new Rect(left.x, left.y, scale.x, scale.y);

			return touchPosition.x > rect.x && touchPosition.x < rect.x + rect.width && touchPosition.y < rect.y && touchPosition.y > rect.y - rect.height;
		}
	}
}
