namespace Dordalor.Client.Exclude.Serialized
{
    /// <summary>
    /// The stored form of one exclusion. A removed user exclusion stays in the file marked Deleted
    /// until the files it kept out are restored.
    /// </summary>
    public class Exclusion
    {
        public enum State
        {
            Default,
            Deleted
        }

        public int Id;
        public ExclusionType ExclusionType;
        public string Pattern;
        public State ExclusionState;
    }
}
