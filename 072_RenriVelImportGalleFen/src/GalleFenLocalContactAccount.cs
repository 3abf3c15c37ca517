namespace RenriVel.Import.GalleFen
{
    /// <summary>
    /// A local address book of the GalleFen database: its id and the name the user gave it (may
    /// be empty).
    /// </summary>
    internal sealed class GalleFenLocalContactAccount
    {
        public GalleFenLocalContactAccount(long id, string name)
        {
            Id = id;
            Name = name;
        }

        public long Id { get; }

        public string Name { get; }
    }
}
