/*
 * Only True and RetryLater have explicit values, and the rest continue implicitly as 2, 3 and 4.
 */
namespace Dordalor.Client.Upload
{
  public enum CanUpload
  {
    True = 0,
    RetryLater = 1,
    TooLargeForRemainingQuota,
    OverQuota,
    False
  }
}
