/*
 * Shows the referral screen. It binds the message text, button captions and command clicks to
 * ReferralViewModel, and binds ReferralLink, InvitationTextTemplate and two flags from the view
 * model back onto the activity. The view model requests platform actions by setting IsCopyingLink
 * or IsSelectingContact to true; the setters then copy the link to the clipboard or open a
 * phone-number picker. The picker's result returns through OnActivityResult, which reads the
 * chosen number and opens an SMS composer with the template filled in with the link. The share
 * button bypasses the bindings and sends the link through a system chooser.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.OS;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Core.ViewModels;
using ObneRia.Core.ViewModels;

namespace ObneRia.Droid.Views
{
    [MvxActivityPresentationAttributeExtended(
    EnterAnimation = Resource.Animation.fragment_fade_enter,
    ExitAnimation = Resource.Animation.fragment_fade_exit)]
    [Activity(Label = "ReferralView", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ReferralView : MvxAppCompatActivityExtended
    {
        private bool isCopyingLink;
        private bool isSelectingContact;
        /// <summary>
        /// Request code that OnActivityResult compares against to recognise results from the picker
        /// started in SelectContact.
        /// </summary>
        private static int REQUEST_SELECT_PHONE_NUMBER = 1;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_referral);

            var btnBack = FindViewById<ImageButton>(Resource.Id.btnback);
            var txtReferralMessage = FindViewById<TextView>(Resource.Id.txtmessage);
            var btnShare = FindViewById<ImageButton>(Resource.Id.btnshare);
            var btnTerms = FindViewById<Button>(Resource.Id.btnterms);
            var btnCopy = FindViewById<Button>(Resource.Id.btnCopy);
            var btnInvite = FindViewById<Button>(Resource.Id.btnInvite);

            // ReferralLink is read when the button is clicked, so the share sends whatever value
            // the binding last set.
            btnShare.Click += (object sender, System.EventArgs e) =>
            {
                this.TrackEvent("ShareButtonClicked");
                Intent sendIntent = new Intent();
                sendIntent.SetAction(Intent.ActionSend);
                sendIntent.SetType("text/plain");
                sendIntent.PutExtra(Intent.ExtraText, ReferralLink);
                sendIntent.AddFlags(ActivityFlags.GrantReadUriPermission);
                this.StartActivity(Intent.CreateChooser(sendIntent, "Select App"));
            };

            var set = this.CreateBindingSet<ReferralView, ReferralViewModel>();
            set.Bind(btnCopy).For("Click").To(View => View.CopyLinkCommand);
            set.Bind(btnCopy).For(t => t.Text).To(View => View.CopyButtonText);
            set.Bind(btnInvite).For("Click").To(View => View.InviteFromContactCommand);
            set.Bind(btnInvite).For(t => t.Text).To(View => View.InviteButtonText);
            set.Bind(btnBack).For("Click").To(View => View.BackCommand);
            set.Bind(btnTerms).For("Click").To(View => View.ShowTermsCommand);
            set.Bind(txtReferralMessage).For(t => t.Text).To(View => View.ReferralMessage);
            // These bindings push view model values onto the activity; copying, sharing and SMS
            // sending all read ReferralLink and InvitationTextTemplate from these properties.
            set.Bind(this).For(v => v.IsCopyingLink).To(View => View.IsCopyingLink);
            set.Bind(this).For(v => v.ReferralLink).To(View => View.ReferralLink);
            set.Bind(this).For(v => v.IsSelectingContact).To(View => View.IsSelectingContact);
            set.Bind(this).For(v => v.InvitationTextTemplate).To(View => View.InvitationTextTemplate);
            set.Apply();
        }
        public string ReferralLink { get; set; }
        public string InvitationTextTemplate { get; set; }

        public bool IsCopyingLink
        {
            get
            {
                return isCopyingLink;
            }
            // Only a true value triggers a copy; false is just stored, and each further true
            // assignment copies again.
            set
            {
                isCopyingLink = value;
                if (isCopyingLink)
                {
                    CopyLink();
                }
            }
        }

        private void CopyLink()
        {
            var clipboard = (ClipboardManager)GetSystemService(ClipboardService);
            // The link serves as both the clip's label and its text.
            var clip = ClipData.NewPlainText(ReferralLink, ReferralLink);
            clipboard.PrimaryClip = clip;
        }

        public bool IsSelectingContact
        {
            get
            {
                return isSelectingContact;
            }
            set
            {
                isSelectingContact = value;
                if (isSelectingContact)
                {
                    SelectContact();
                }
            }
        }

        private void SelectContact()
        {
            Intent pickIntent = new Intent(Intent.ActionPick);
            pickIntent.SetType("vnd.android.cursor.dir/phone_v2");
            // ResolveActivity returns null when no installed app handles picking phone numbers; in
            // that case nothing starts and no result arrives.
            if (pickIntent.ResolveActivity(PackageManager) != null)
            {
                this.StartActivityForResult(pickIntent, REQUEST_SELECT_PHONE_NUMBER);
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Cancelled picks and results carrying other request codes are ignored.
            if (requestCode == REQUEST_SELECT_PHONE_NUMBER && resultCode == Result.Ok)
            {
                Android.Net.Uri contactData = data.Data;
                // For phone_v2 rows, the "data1" column holds the phone number, so only that
                // column is queried.
                string[] projection = { "data1" };
                ICursor cursor = ContentResolver.Query(contactData, projection, null, null, null);
                if(cursor != null && cursor.MoveToFirst())
                {
                    int data1Index = cursor.GetColumnIndex("data1");
                    var number = cursor.GetString(data1Index);
                    Android.Net.Uri uri = Android.Net.Uri.Parse("smsto:" + number);
                    Intent sendIntent = new Intent(Intent.ActionSendto, uri);
                    // The template is a format string whose {0} receives the link; for example,
                    // "Join me: {0}" with link "abc" becomes "Join me: abc".
                    sendIntent.PutExtra("sms_body", string.Format(InvitationTextTemplate, ReferralLink));
                    this.StartActivity(sendIntent);
                }
            }
        }
    }
}
