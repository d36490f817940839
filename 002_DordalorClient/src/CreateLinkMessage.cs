/*
 * Carries a path for link creation and prints that path unchanged as its text.
 */
namespace Dordalor.Client
{
	public class CreateLinkMessage
	{
		public readonly string Path;

		public CreateLinkMessage(string path)
		{
			this.Path = path;
		}

		public override string ToString()
		{
			return this.Path;
		}
	}
}
