/*
 * Base for named channels; MessagePublished is static, so every handler receives publications from
 * all instances, with the publishing channel as sender.
 */
namespace Dordalor.Client.Threading {
    public abstract class NamedChannel {
        protected readonly string name;

        public static event MessagePublishedEvent MessagePublished;

        public string Name => this.name;

        protected NamedChannel(string name) {
            this.name = name;
        }

        protected void OnMessagePublished(object message) {
            MessagePublished?.Invoke(this, message);
        }
    }
}
