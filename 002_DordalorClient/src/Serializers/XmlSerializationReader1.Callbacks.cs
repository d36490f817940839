namespace Dordalor.Client.Serializers
{
    public partial class XmlSerializationReader1
    {
        /// <summary>
        /// The readers register no callbacks: every type is read by its own Read method.
        /// </summary>
        protected override void InitCallbacks()
        {
        }
    }
}
