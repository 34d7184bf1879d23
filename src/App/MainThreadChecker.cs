namespace App
{
    /// <summary>
    /// Only the main-thread test is added on top of the base tracker.
    /// </summary>
    internal class MainThreadChecker : ObjectTrackerBase, ILogger
    {
        #region Constructor
        public MainThreadChecker(IRepositoryFactory repositoryFactory) : base(repositoryFactory) { }
        #endregion

        #region Properties
        public override bool IsMainThread
        {
            get
            {
                // Reference equality of loopers: true only on the UI thread; a thread without a
                // looper gets null and reports false.
                return Android.OS.Looper.MyLooper() == Android.OS.Looper.MainLooper;
            }
        }
        #endregion
    }
}
