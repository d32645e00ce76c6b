namespace Assets.CyneTec.Unity3D.Popup
{
    /// <summary>
    /// A start-up notice: NotifyManager shows the first one whose condition holds.
    /// </summary>
    public abstract class NotifyBase
    {
        public int Priority { get; set; }
        public NotifyStatus Status { get; set; }

        public abstract bool CanShow();

        public abstract void Show();
    }
}
