/*
 * Signals that setup finished; the parameterless constructor means not registered, which selects
 * the shorter text.
 */
namespace Dordalor.Client
{
	public class SetUpCompletedMessage
	{
		public readonly bool Registered;

		public SetUpCompletedMessage(bool registered)
		{
			this.Registered = registered;
		}

		public SetUpCompletedMessage()
			: this(false)
		{
		}

		public override string ToString()
		{
			return this.Registered ? "Dordalor is initialized and registered." : "Dordalor is initialized.";
		}
	}
}
