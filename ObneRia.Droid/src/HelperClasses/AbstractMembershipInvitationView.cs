/*
 * Base Android activity that lets a user invite phone contacts by SMS or share a referral link on
 * Facebook, and reports each outcome to the view model through commands. Setting
 * IsSelectingContact to true checks the read-contacts permission, builds a multi-choice picker
 * from the phone's contacts, and on OK with enough picks opens the SMS app; its activity result
 * fires SentReferralSMS. Setting IsSharingViaFacebook to true opens the native share dialog, whose
 * result reaches OnSuccess, OnError or OnCancel through the callback manager created in OnCreate.
 * The view model can also ask through CheckShareOnFacebookStatus whether that dialog can be shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Acr.UserDialogs;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using Com.Airbnb.Lottie;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.Core;
using Newtonsoft.Json;
using Plugin.CurrentActivity;
using ObneRia.Core.ViewModels;
using Xamarin.Facebook;
using Xamarin.Facebook.Share;
using Xamarin.Facebook.Share.Model;
using Xamarin.Facebook.Share.Widget;
using Uri = Android.Net.Uri;

namespace ObneRia.Droid.HelperClasses
{
    public abstract class AbstractMembershipInvitationView<TViewModel> : MvxAppCompatActivityExtended<TViewModel>, IFacebookCallback where TViewModel : class, IMvxViewModelExtended
    {
        /// <summary>
        /// Request codes that tell this activity's permission and activity results apart;
        /// REQUEST_SEND_SMS results are handled here, and other activity results are passed to the
        /// Facebook callback manager.
        /// </summary>
        private readonly int REQUEST_READ_CONTACT = 3;
        private readonly int REQUEST_SEND_SMS = 4;
        /// <summary>
        /// Created in OnCreate; it must exist before ShareViaFacebook registers it and before
        /// OnActivityResult forwards results to it.
        /// </summary>
        private ICallbackManager callbackManager;
        private bool isSelectingContact = false;
        private bool isSharingViaFacebook;
        private IMvxInteraction<EventDetailBlockingMembershipViewModel.FacebookShareStatus> checkShareOnFacebookStatus;

        public MvxAsyncCommand<SMSShareStatus> SentReferralSMS { get; set; }
        public MvxAsyncCommand<FBShareStatus> SentReferralFacebookCommand { get; set; }
        public MvxCommand AlertCommand { get; set; }
        public int ShareNumberRequirement { get; set; }
        public string ReferralLink { get; set; }
        public string ReferralMessage { get; set; }
        public string ReferralImage { get; set; }
        public string SMSMessage { get; set; }

        public List<string> selected_contacts { get; set; }

        /// <summary>
        /// A new receiver is created and registered on every resume and unregistered on pause, so
        /// each registration is paired with exactly one unregister.
        /// </summary>
        private BroadcastReceiver _smsSentBroadcastReceiver
        {
            get;
            set;
        }
        private BroadcastReceiver _smsDeliveredBroadcastReceiver
        {
            get;
            set;
        }

        /// <summary>
        /// The contact picker currently shown; both picker listeners read its ListView to check or
        /// uncheck rows, so it must be assigned before either listener runs.
        /// </summary>
        private AlertDialog shownDialog { get; set; }
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            callbackManager = CallbackManagerFactory.Create();
        }

        /// <summary>
        /// Setting true starts the permission check and then the contact picker, and setting it
        /// true again opens a new picker; setting false only stores the value.
        /// </summary>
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

        /// <summary>
        /// Setting true opens the Facebook share dialog each time; setting false only stores the
        /// value.
        /// </summary>
        public bool IsSharingViaFacebook
        {
            get
            {
                return isSharingViaFacebook;
            }
            set
            {
                isSharingViaFacebook = value;
                if (isSharingViaFacebook)
                {
                    ShareViaFacebook();
                }
            }
        }

        /// <summary>
        /// Shares ReferralLink with a fixed hashtag in native mode; the outcome comes back through
        /// OnActivityResult and the registered callback manager.
        /// </summary>
        private void ShareViaFacebook()
        {
            var linkContent = new ShareLinkContent.Builder();
            var builder = new Uri.Builder();
            linkContent.SetContentUrl(Android.Net.Uri.Parse(ReferralLink));

            ShareHashtag.Builder hashtag = new ShareHashtag.Builder();
            hashtag.SetHashtag("#BrilaTecApp");
            linkContent.SetShareHashtag((ShareHashtag)hashtag.Build());

            ShareDialog dialog = new ShareDialog(this);
            dialog.RegisterCallback(this.callbackManager, this);

            dialog.Show((ShareContent)linkContent.Build(), ShareDialog.Mode.Native);
        }

        /// <summary>
        /// Answers the view model's request synchronously by passing the CanShowFBShare result to
        /// the status callback.
        /// </summary>
        private void OnInteractionRequested(
            object sender, MvxValueEventArgs<EventDetailBlockingMembershipViewModel.FacebookShareStatus> eventArgs)
        {

            // Hook for ViewModel to check whether user can share

            EventDetailBlockingMembershipViewModel.FacebookShareStatus status = eventArgs.Value;
            bool result = CanShowFBShare();
            status.StatusCallback(result);

        }

        public IMvxInteraction<EventDetailBlockingMembershipViewModel.FacebookShareStatus> CheckShareOnFacebookStatus
        {
            get => checkShareOnFacebookStatus;
            // Detaches the handler from the previous interaction so one request does not call back
            // twice; the new value must not be null, because its Requested event is subscribed
            // without a check.
            set
            {
                if (checkShareOnFacebookStatus != null) checkShareOnFacebookStatus.Requested -= OnInteractionRequested;
                checkShareOnFacebookStatus = value;
                checkShareOnFacebookStatus.Requested += OnInteractionRequested;
            }
        }

        /// <summary>
        /// Builds the same link content as ShareViaFacebook but only asks whether native mode can
        /// show it, without registering a callback.
        /// </summary>
        public bool CanShowFBShare()
        {
            var linkContent = new ShareLinkContent.Builder();
            var builder = new Uri.Builder();
            linkContent.SetContentUrl(Android.Net.Uri.Parse(ReferralLink));

            ShareHashtag.Builder hashtag = new ShareHashtag.Builder();
            hashtag.SetHashtag("#BrilaTecApp");
            linkContent.SetShareHashtag((ShareHashtag)hashtag.Build());

            ShareDialog dialog = new ShareDialog(this);

            return dialog.CanShow((ShareContent)linkContent.Build(), ShareDialog.Mode.Native);
        }

        /// <summary>
        /// Reads every phone row from the contacts provider into a list keyed by "name|number", so
        /// entries sort by display name and then number, and a repeated name and number pair is
        /// kept once by TryAdd. Names are split on spaces: "Ana Maria Lopez" gives FirstName "Ana"
        /// and LastName "Maria", and the rest is dropped. A row that throws, such as one with a
        /// null name, is logged and skipped.
        /// </summary>
        public SortedList<string, PersonContact> GetPhoneContacts()
        {
            // INIT
            SortedList<string, PersonContact> phoneContacts = new SortedList<string, PersonContact>();
            using (ICursor c = ApplicationContext.ContentResolver.Query(Android.Provider.ContactsContract.CommonDataKinds.Phone.ContentUri, null, null, null, null))
            {
                // A null cursor leaves the result empty.
                if (c != null)
                {
                    // PHONES
                    while (c.MoveToNext())
                    {
                        try
                        {
                            String name = c.GetString(c.GetColumnIndex(ContactsContract.Profile.InterfaceConsts.DisplayName));
                            string phoneNumber = c.GetString(c.GetColumnIndex(ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Number));

                            string[] names = name.Split(' ');
                            PersonContact contact = new PersonContact();
                            contact.FirstName = names[0];
                            if (names.Length > 1)
                            {
                                contact.LastName = names[1];
                            }
                            else
                            {
                                contact.LastName = "";
                            }
                            contact.PhoneNumber = phoneNumber;

                            phoneContacts.TryAdd($"{name}|{phoneNumber}", contact);
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e);
                        }
                    }
                    c.Close();
                }
            }
            return phoneContacts;
        }

        /// <summary>
        /// Joins the numbers with semicolons into one smsto URI, so ["555", "777"] becomes
        /// "smsto:555;777" after the trailing semicolon is cut. An empty list makes Substring
        /// throw, which is logged and tracked like any other failure.
        /// </summary>
        void SendSms(List<string> contacts)
        {
            try
            {
                string phonenumbers = "";

                foreach (string item in contacts) { phonenumbers = phonenumbers + item + ";"; }
                phonenumbers = phonenumbers.Substring(0, phonenumbers.Length - 1);
                Uri smsToUri = Uri.Parse($"smsto:{phonenumbers}");
                Intent intent = new Intent(Intent.ActionSendto, smsToUri);
                // ReferralMessage is used as a format string in which {0} becomes ReferralLink.
                intent.PutExtra("sms_body", string.Format(ReferralMessage, ReferralLink));
                intent.PutExtra("exit_on_sent", true);

                // When a default SMS app is known the intent is sent only to it; otherwise the
                // system chooses a handler.
                string defaultSmsPackageName = Telephony.Sms.GetDefaultSmsPackage(this);

                if (defaultSmsPackageName != null)
                {
                    intent.SetPackage(defaultSmsPackageName);
                }
                // The result returns to OnActivityResult under REQUEST_SEND_SMS.
                StartActivityForResult(intent, REQUEST_SEND_SMS);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                this.TrackEvent("SendMessageError", new Dictionary<string, string> { { "ShareNumberRequirement", ShareNumberRequirement.ToString() } });
            }
        }

        void SetUpContactSelection()
        {
            SortedList<string, PersonContact> contacts = GetPhoneContacts();
            this.TrackEvent("SetUpContactSelection", new Dictionary<string, string> { { "ContactCount", contacts.Count.ToString() } });
            AlertDialog.Builder alertbuilder = new AlertDialog.Builder(this);
            var view = LayoutInflater.Inflate(Resource.Layout.contact_picker_title, null);
            TextView title = view.FindViewById<TextView>(Resource.Id.title);
            CheckBox checkBox = view.FindViewById<CheckBox>(Resource.Id.checkBox);
            alertbuilder.SetCustomTitle(view);

            title.Text = $"Select {ShareNumberRequirement} or more friends to invite offer";

            // Rows keep the SortedList order of contacts, so a list index such as `which` maps to
            // contacts.ElementAt of that index.
            ISpanned[] msp = contacts.Values.Select(contact =>
            {
                return Html.FromHtml($"{contact.FirstName} {contact.LastName} <br /><small><font color='#b0b0b0'>{contact.PhoneNumber}</small>", FromHtmlOptions.ModeLegacy);
            }).ToArray();

            // At most 30 phone numbers can be selected at once.
            int smsLimit = 30;
            // Keyed by phone number, so one number listed under two names counts once toward both
            // the limit and the requirement.
            Dictionary<String, bool> selectedPhonenumber = new Dictionary<string, bool>();
            // Checking the select-all box checks rows from the top until 30 numbers are selected;
            // unchecking it clears every row and its number. The title then shows how many are
            // still needed: with a requirement of 5 and 2 selected it reads "Select 3 or more
            // friends to invite offer".
            checkBox.SetOnCheckedChangeListener(new OnCheckedChangeListener((arg1, isChecked) =>
            {
                ListView listView = shownDialog.ListView;
                if (isChecked)
                {
                    for (int i = 0; i < contacts.Count; i++)
                    {
                        // With 40 contacts of distinct numbers, rows 0 to 29 are checked and the
                        // loop stops.
                        if (selectedPhonenumber.Count >= smsLimit) break;
                        listView.SetItemChecked(i, isChecked);
                        selectedPhonenumber.TryAdd(contacts.ElementAt(i).Value.PhoneNumber, true);
                    }
                }
                else
                {
                    for (int i = 0; i < contacts.Count; i++)
                    {
                        listView.SetItemChecked(i, isChecked);
                        if (selectedPhonenumber.ContainsKey(contacts.ElementAt(i).Value.PhoneNumber))
                            selectedPhonenumber.Remove(contacts.ElementAt(i).Value.PhoneNumber);
                    }
                }

                int contactsNeeded = ShareNumberRequirement - selectedPhonenumber.Count;
                if (contactsNeeded > 0)
                {
                    title.Text = $"Select {contactsNeeded} or more friends to invite offer";
                }
                else
                {
                    title.Text = "Invite offer";
                }
            }));

            bool[] selectedItems = contacts.Select(contact =>
            {
                return true;
            }).ToArray();

            // No initial checked array is passed, so rows start unchecked. A tap that would add a
            // number past the limit shows a toast and unchecks the row again, leaving the
            // selection unchanged.
            alertbuilder.SetMultiChoiceItems(msp, null, new ContactDialogOnClickListener((arg1, which, isChecked) =>
            {
                if ((selectedPhonenumber.Count >= smsLimit) && isChecked)
                {
                    Toast.MakeText(this, "Maximum number of invites reached", ToastLength.Short).Show();
                    shownDialog.ListView.SetItemChecked(which, false);
                    return;
                }

                if (isChecked)
                {
                    selectedPhonenumber.TryAdd(contacts.ElementAt(which).Value.PhoneNumber, true);
                }
                else if (selectedPhonenumber.ContainsKey(contacts.ElementAt(which).Value.PhoneNumber))
                {
                    selectedPhonenumber.Remove(contacts.ElementAt(which).Value.PhoneNumber);
                }

                // Negative or zero means the requirement is met, so the title switches to the
                // plain offer text.
                int contactsNeeded = ShareNumberRequirement - selectedPhonenumber.Count;
                if (contactsNeeded > 0)
                {
                    title.Text = $"Select {contactsNeeded} or more friends to invite offer";
                }
                else
                {
                    title.Text = "Invite offer";
                }
            }));

            // With fewer numbers than ShareNumberRequirement, OK runs AlertCommand and sends
            // nothing; otherwise it opens the SMS app with every selected number.
            alertbuilder.SetPositiveButton("OK", new ContactDialogOnClickListener((arg1, arg2) =>
            {
                List<string> selectedContacts = selectedPhonenumber.Keys.ToList();
                if (selectedContacts.Count < ShareNumberRequirement)
                {
                    this.TrackEvent("ContactsSelectedIncorrectAmount", new Dictionary<string, string> { { "SelectedContactCount", selectedContacts.Count.ToString() } });
                    AlertCommand.Execute();
                    Console.WriteLine("Should show again");
                }
                else
                {
                    this.TrackEvent("ContactsSelected", new Dictionary<string, string> { { "SelectedContactCount", selectedContacts.Count.ToString() } });
                    SendSms(selectedContacts);
                }
            }));

            alertbuilder.SetNegativeButton("Cancel", new ContactDialogOnClickListener((arg1, arg2) =>
            {
                this.TrackEvent("SelectContactCancelled", new Dictionary<string, string> { { "ShareNumberRequirement", ShareNumberRequirement.ToString() }, { "ShareNumberCount", selectedPhonenumber.Count.ToString() } });
            }));

            // The dialog is created and assigned before the checkbox is set, because the
            // select-all listener reads shownDialog.ListView.
            shownDialog = alertbuilder.Create();
            shownDialog.Show();
            // When this changes the box's state it runs the select-all listener, so the picker
            // opens with up to 30 contacts already chosen.
            checkBox.Checked = true;
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Listens for SMS_SENT and SMS_DELIVERED broadcasts while the activity is in the
            // foreground.
            _smsSentBroadcastReceiver = new SMSSentReceiver();
            _smsDeliveredBroadcastReceiver = new SMSDeliveredReceiver();
            RegisterReceiver(_smsSentBroadcastReceiver, new IntentFilter("SMS_SENT"));
            RegisterReceiver(_smsDeliveredBroadcastReceiver, new IntentFilter("SMS_DELIVERED"));
        }

        protected override void OnPause()
        {
            base.OnPause();

            UnregisterReceiver(_smsSentBroadcastReceiver);
            UnregisterReceiver(_smsDeliveredBroadcastReceiver);
        }

        void SelectContact()
        {
            // Opens the picker at once when read-contacts is already granted; otherwise the picker
            // waits for OnRequestPermissionsResult.
            bool requestContactPermission = (int)Android.Support.V4.Content.ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReadContacts) != (int)Permission.Granted;
            if (requestContactPermission)
            {
                ActivityCompat.RequestPermissions(this, new string[]{Android.Manifest.Permission.ReadContacts},
                    REQUEST_READ_CONTACT);
            }
            else
            {
                SetUpContactSelection();
            }


        }

        /// <summary>
        /// Only the first grant result is read, since a single permission was requested; a denial
        /// shows a dialog asking the user to allow it in settings.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            if (requestCode == REQUEST_READ_CONTACT)
            {

                // Check if the required permission has been granted

                if (grantResults.Length > 0 && grantResults[0] == Permission.Granted)
                {
                    SetUpContactSelection();
                }
                else
                {
                    this.TrackEvent("SelectContactRejectedPermission");
                    AlertDialog.Builder alertbuilder = new AlertDialog.Builder(this);
                    alertbuilder.SetTitle("Please allow the app to read contacts in Android Settings Page");
                    alertbuilder.SetPositiveButton("OK", new EventHandler<DialogClickEventArgs>((sender, e) =>
                    {
                        Console.WriteLine("ok");
                    }));
                    AlertDialog dialog = alertbuilder.Create();
                    dialog.Show();
                    // Permission request was denied.
                }
            }
        }


        /// <summary>
        /// Any result for the SMS request, whatever its resultCode, is reported as a success and
        /// not forwarded; every other result goes to the Facebook callback manager.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnumAttribute] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == REQUEST_SEND_SMS)
            {

                SentReferralSMS.Execute(SMSShareStatus.Success);
                return;
            }

            callbackManager.OnActivityResult(requestCode, (int)resultCode, data);
        }

        /// <summary>
        /// A cancelled share is only tracked; no command is executed.
        /// </summary>
        public void OnCancel()
        {

            this.TrackEvent("FBShareCancelled");
        }

        public void OnError(FacebookException error)
        {
            SentReferralFacebookCommand.Execute(FBShareStatus.Error);
        }

        public void OnSuccess(Java.Lang.Object result)
        {
            SentReferralFacebookCommand.Execute(FBShareStatus.Success);

        }
    }
}
