namespace RenriVel.Importers.Thunderbird.PostboxObjects
{
    /// <summary>
    /// A Postbox tag as its JSON tag file stores it: the tag name and its colour.
    /// </summary>
    internal sealed class Category
    {
        public string tag { get; set; }

        public string color { get; set; }
    }
}
