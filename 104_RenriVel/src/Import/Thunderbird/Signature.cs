namespace RenriVel.Import.Thunderbird
{
    /// <summary>
    /// A Postbox signature or response as its JSON file stores it: its key, name and HTML body.
    /// </summary>
    internal sealed class Signature
    {
        public string key { get; set; }

        public string name { get; set; }

        public string body { get; set; }
    }
}
