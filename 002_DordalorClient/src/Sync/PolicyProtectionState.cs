/*
 * Numbering starts at 1, so a default zero value matches none of the four members.
 */
namespace Dordalor.Client.Sync
{
  public enum PolicyProtectionState
  {
    None = 1,
    Warn = 2,
    Protected = 3,
    Unknown = 4
  }
}
