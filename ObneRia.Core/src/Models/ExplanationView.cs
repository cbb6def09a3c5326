namespace ObneRia.Core.Models
{
    /// <summary>
    /// One explanation shown on the blocking membership screen. It carries the startup screen's
    /// settings; its close button is the decline button.
    /// </summary>
    public class ExplanationView : StartupView
    {
        public string DeclineButtonText => CloseButtonText;

        public string DeclineButtonTextColor => CloseButtonTextColor;
    }
}
