// Stand-in for Acr.UserDialogs. Nothing is drawn: UserDialogs.Instance is a UserDialogsStandIn that
// keeps what is shown (Shown, Current, IsLoading), raises Changed on every change, and lets a device
// or test answer the open dialog with Dismiss() or Choose(text).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public enum MaskType { Black, Clear, Gradient, None }

    public class AlertConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "Ok";
        public Action OnAction { get; set; }

        public AlertConfig SetTitle(string title) { Title = title; return this; }
        public AlertConfig SetMessage(string message) { Message = message; return this; }
        public AlertConfig SetOkText(string text) { OkText = text; return this; }
        public AlertConfig SetAction(Action action) { OnAction = action; return this; }
    }

    public class ActionSheetOption
    {
        public ActionSheetOption(string text, Action action = null)
        {
            Text = text;
            Action = action;
        }

        public string Text { get; set; }
        public Action Action { get; set; }
    }

    public class ActionSheetConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public ActionSheetOption Cancel { get; set; }
        public IList<ActionSheetOption> Options { get; set; } = new List<ActionSheetOption>();

        public ActionSheetConfig SetTitle(string title) { Title = title; return this; }
        public ActionSheetConfig SetMessage(string message) { Message = message; return this; }
        public ActionSheetConfig SetCancel(string text = null, Action action = null) { Cancel = new ActionSheetOption(text ?? "Cancel", action); return this; }
    }

    public class ToastConfig
    {
        public ToastConfig(string message)
        {
            Message = message;
        }

        public string Message { get; set; }
        public TimeSpan? Duration { get; set; }
    }

    public interface IUserDialogs
    {
        IDisposable ShowLoading(string title = null, MaskType? maskType = null);
        void HideLoading();
        IDisposable Alert(string message, string title = null, string okText = null);
        IDisposable Alert(AlertConfig config);
        Task AlertAsync(AlertConfig config, CancellationToken? cancelToken = null);
        IDisposable ActionSheet(ActionSheetConfig config);
        Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons);
        IDisposable Toast(string message, TimeSpan? dismissTimer = null);
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new UserDialogsStandIn();

        /// <summary>Android: the activity dialogs would be drawn over; nothing is drawn here.</summary>
        public static void Init(object activity) { }
    }

    /// <summary>
    /// Open alerts and action sheets form a stack; Current is the top one. Dismiss() answers it as
    /// OK (alert) or cancel (action sheet); Choose(text) picks an action sheet option or the alert's
    /// OK text. Each answer runs the dialog's action and completes its Async task.
    /// </summary>
    public class UserDialogsStandIn : IUserDialogs
    {
        class OpenDialog
        {
            public object Config;
            public Action<string> Answer;
        }

        readonly object sync = new object();
        readonly List<OpenDialog> open = new List<OpenDialog>();

        /// <summary>Every AlertConfig, ActionSheetConfig and ToastConfig shown, oldest first.</summary>
        public List<object> Shown { get; } = new List<object>();
        public bool IsLoading { get; private set; }
        public string LoadingTitle { get; private set; }
        public event EventHandler Changed;

        public object Current
        {
            get { lock (sync) return open.LastOrDefault()?.Config; }
        }

        /// <summary>
        /// The maskType argument is ignored, because nothing is drawn.
        /// </summary>
        public IDisposable ShowLoading(string title = null, MaskType? maskType = null)
        {
            IsLoading = true;
            LoadingTitle = title;
            OnChanged();
            return new Closer(HideLoading);
        }

        public void HideLoading()
        {
            IsLoading = false;
            LoadingTitle = null;
            OnChanged();
        }

        public IDisposable Alert(string message, string title = null, string okText = null)
        {
            var config = new AlertConfig().SetMessage(message).SetTitle(title);
            if (okText != null)
                config.SetOkText(okText);
            return Alert(config);
        }

        public IDisposable Alert(AlertConfig config)
        {
            var dialog = Open(config, text => config.OnAction?.Invoke());
            return new Closer(() => Remove(dialog));
        }

        /// <summary>
        /// The cancelToken argument is ignored. In the library, cancelling closes the alert and
        /// cancels the returned task; here the task completes only when the alert is answered.
        /// </summary>
        public Task AlertAsync(AlertConfig config, CancellationToken? cancelToken = null)
        {
            var answered = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            Open(config, text =>
            {
                config.OnAction?.Invoke();
                answered.TrySetResult(true);
            });
            return answered.Task;
        }

        public IDisposable ActionSheet(ActionSheetConfig config)
        {
            var dialog = Open(config, text => FindOption(config, text)?.Action?.Invoke());
            return new Closer(() => Remove(dialog));
        }

        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
        {
            var config = new ActionSheetConfig().SetTitle(title);
            if (cancel != null)
                config.SetCancel(cancel);
            // The destructive button becomes the first ordinary option here, because this
            // ActionSheetConfig has no separate destructive slot like the library's. As in
            // AlertAsync, cancelToken is ignored.
            foreach (var button in new[] { destructive }.Concat(buttons ?? new string[0]).Where(b => b != null))
                config.Options.Add(new ActionSheetOption(button));
            var chosen = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            Open(config, text => chosen.TrySetResult(text));
            return chosen.Task;
        }

        public IDisposable Toast(string message, TimeSpan? dismissTimer = null)
        {
            lock (sync)
                Shown.Add(new ToastConfig(message) { Duration = dismissTimer });
            OnChanged();
            // Toasts never enter the open stack or Current, and disposing the returned handle does
            // nothing. The duration is only recorded in Duration, whereas the library hides the
            // toast when the time runs out or the handle is disposed.
            return new Closer(() => { });
        }

        /// <summary>Answers the open dialog: OK for an alert, cancel for an action sheet. False when none is open.</summary>
        public bool Dismiss()
        {
            var dialog = Top();
            if (dialog == null)
                return false;
            var sheet = dialog.Config as ActionSheetConfig;
            return Answer(dialog, sheet != null ? sheet.Cancel?.Text : ((AlertConfig)dialog.Config).OkText);
        }

        /// <summary>
        /// Picks the option with this text in the open action sheet (or its cancel text), or the OK
        /// text of the open alert. False when no open dialog offers the text.
        /// </summary>
        public bool Choose(string text)
        {
            var dialog = Top();
            if (dialog == null)
                return false;
            var offered = dialog.Config is ActionSheetConfig sheet
                ? FindOption(sheet, text) != null
                : ((AlertConfig)dialog.Config).OkText == text;
            return offered && Answer(dialog, text);
        }

        static ActionSheetOption FindOption(ActionSheetConfig config, string text)
        {
            return config.Options.FirstOrDefault(o => o.Text == text)
                ?? (config.Cancel != null && config.Cancel.Text == text ? config.Cancel : null);
        }

        OpenDialog Open(object config, Action<string> answer)
        {
            var dialog = new OpenDialog { Config = config, Answer = answer };
            lock (sync)
            {
                open.Add(dialog);
                Shown.Add(config);
            }
            OnChanged();
            return dialog;
        }

        OpenDialog Top()
        {
            lock (sync) return open.LastOrDefault();
        }

        bool Answer(OpenDialog dialog, string text)
        {
            Remove(dialog);
            dialog.Answer(text);
            return true;
        }

        void Remove(OpenDialog dialog)
        {
            lock (sync)
                open.Remove(dialog);
            OnChanged();
        }

        void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        class Closer : IDisposable
        {
            readonly Action close;

            public Closer(Action close)
            {
                this.close = close;
            }

            public void Dispose() => close();
        }
    }
}
