using System.Collections.Generic;
using System.Linq;

namespace Assets.CyneTec.Unity3D.Popup
{
    /// <summary>
    /// Shows at most one notice per start: Required before Optional, then the highest priority.
    /// </summary>
    public class NotifyManager
    {
        private List<NotifyBase> _notifies = new List<NotifyBase>();

        public List<NotifyBase> Notifies { get { return _notifies; } }

        public void Init()
        {
            _notifies = _notifies.OrderByDescending(n => n.Status).ThenByDescending(n => n.Priority).ToList();
        }

        public void ShowPopUps()
        {
            var notify = Notifies.FirstOrDefault(n => n.CanShow());
            if (notify != null)
            {
                notify.Show();
            }
        }
    }
}
