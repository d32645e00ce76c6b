/*
 * Finds a GamePageBase on the assigned GameObject at Start and calls its NextTask on click; if
 * none is found it logs an error and clicks do nothing.
 */
using UnityEngine;

namespace preschoolPuzzles.Scripts {
    public class UIButtonNextTask : MonoBehaviour {
        public GameObject GamePage;
        private GamePageBase _gamePageBase;

        protected virtual void Start() {
            _gamePageBase = GamePage.GetComponent<GamePageBase>();
            if (_gamePageBase == null) {
                Debug.LogError("Can not find game page under this GameObject:" + GamePage);
            }
        }

        protected virtual void OnClick() {
            if (_gamePageBase != null) {
                _gamePageBase.NextTask();
            }
        }
    }
}
