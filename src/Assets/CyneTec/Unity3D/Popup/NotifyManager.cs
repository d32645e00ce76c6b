using System.Collections.Generic;
using System.Linq;

namespace Assets.CyneTec.Unity3D.Popup
{
    /// <summary>
    /// Shows at most one notice per start: Required before Optional, then the highest priority.
    /// </summary>
    public class NotifyManager
    {
        public List<NotifyBase> Notifies { get; private set; } = new List<NotifyBase>();

        public void Init()
        {
            Notifies = Notifies.OrderByDescending(n => n.Status).ThenByDescending(n => n.Priority).ToList();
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
