namespace App
{
    public class ModeHolder
    {
        /// <summary>
        /// The status of a settings load: Loading before the locale is applied, then Loaded, or
        /// Failed if applying it throws. Step3 to Step8 are not used.
        /// </summary>
        public enum LoadStatus
        {
            None = 0,
            Loaded = 1,
            Loading = 2,
            Step3 = 3,
            Step4 = 4,
            Step5 = 5,
            Step6 = 6,
            Step7 = 7,
            Step8 = 8,
            Failed = 99,
        }

        private ModeHolder.LoadStatus mode;

        public ModeHolder.LoadStatus Mode
        {
            get => this.mode;
            set => this.mode = value;
        }
    }
}
