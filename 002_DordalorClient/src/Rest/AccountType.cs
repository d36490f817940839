namespace Dordalor.Client.Rest
{
    public enum AccountType
    {
        /// <summary>
        /// Unknown is the first member, so an unset AccountType field holds Unknown.
        /// </summary>
        Unknown,
        Free,
        PaidIndividual,
        PaidBusiness,
        Vip,
        Press,
        LimitedFree,
        LimitedBusiness,
        Employee,
        SupportTools,
        ConsoleAdmin,
        PaidPersonal,
        TrialBusiness,
        Reseller,
        PendingBusiness,
        SupportImpersonate,
    }
}
