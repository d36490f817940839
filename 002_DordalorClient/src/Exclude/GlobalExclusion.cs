namespace Dordalor.Client.Exclude
{
    /// <summary>
    /// Base of the rules the client builds in itself, whatever the user sets. They are never
    /// stored with the user's exclusions.
    /// </summary>
    public abstract class GlobalExclusion : Exclusion
    {
        protected GlobalExclusion(ServiceLocator serviceLocator, int id, bool mandatory, bool canDelete, bool builtIn)
            : base(serviceLocator, id, mandatory, canDelete)
        {
            BuiltIn = builtIn;
        }

        public bool BuiltIn { get; }

        public override bool IsSame(Exclusion exclusion)
        {
            return exclusion != null && exclusion.GetType() == GetType();
        }

        public override Serialized.Exclusion ToSerialized()
        {
            return ToSerialized(string.Empty);
        }
    }
}
