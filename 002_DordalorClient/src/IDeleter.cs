/*
 * One-method contract whose implementers delete all user XMLs, returning nothing.
 */
namespace Dordalor.Client {
    public interface IDeleter {
        void DeleteAllUserXmls();
    }
}
