/*
 * Fixed string codes for how a bill ended. Codes without spaces come from nameof, so renaming one
 * of those fields also changes its text.
 */
namespace HouseWeb.Core.Domain.Models;

public static class BillTerminatedReasonCode
{
    public static readonly string Concluded = nameof(Concluded);
    public static readonly string Discharged = nameof(Discharged);
    public static readonly string Assented = nameof(Assented);
    public static readonly string NotAgreed = "Not Agreed";
    public static readonly string Terminated = nameof(Terminated);
    public static readonly string Withdrawn = nameof(Withdrawn);
    public static readonly string Deactivated = nameof(Deactivated);
    public static readonly string Lapsed = nameof(Lapsed);
    public static readonly string FinancialVeto = "Financial Veto";
    /// <summary>
    /// This is the bare word, while BillStageCode.Divided is "Bill Divided", so the two are not
    /// interchangeable.
    /// </summary>
    public static readonly string Divided = nameof(Divided);
    public static readonly string Rejected = nameof(Rejected);
    public static readonly string NotAvailable = "Not Available";
}
