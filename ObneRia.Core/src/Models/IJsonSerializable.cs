namespace ObneRia.Core.Models
{
    /// <summary>
    /// Marks models that are read from and written to JSON as a whole.
    /// </summary>
    public interface IJsonSerializable
    {
    }
}
