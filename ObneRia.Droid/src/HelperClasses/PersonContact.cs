namespace ObneRia.Droid.HelperClasses
{
    /// <summary>
    /// A phone contact offered in the invitation picker: one entry per phone number.
    /// </summary>
    public class PersonContact
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }
    }
}
