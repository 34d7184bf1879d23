namespace App
{
    public class ModeHolder
    {
        /// <summary>
        /// Step values run 1 to 8, with 0 for none and 99 for anything outside the numbered steps.
        /// </summary>
        public enum Mode2
        {
            None = 0,
            Step1 = 1,
            Step2 = 2,
            Step3 = 3,
            Step4 = 4,
            Step5 = 5,
            Step6 = 6,
            Step7 = 7,
            Step8 = 8,
            Other = 99,
        }

        private ModeHolder.Mode2 mode;

        public ModeHolder.Mode2 Mode
        {
            get => this.mode;
            set => this.mode = value;
        }
    }
}
