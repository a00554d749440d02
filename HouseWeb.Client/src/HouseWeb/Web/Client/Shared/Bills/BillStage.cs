namespace HouseWeb.Web.Client.Shared.Bills
{
    /// <summary>
    /// One step on a bill's progress timeline. The divided fields are set only on a BILL_DIVIDED
    /// step, naming the bill it was divided from (Parent) or into (Child).
    /// </summary>
    public class BillStage
    {
        public BillStageType BillStageType { get; set; } = new BillStageType();
        public DateTime? CalendarDate { get; set; }
        public DateTime? SittingDate { get; set; }
        public string DividedBy { get; set; }
        public Guid? DividedId { get; set; }
        public string DividedTitle { get; set; }
        public DividedType DividedType { get; set; }
    }

    /// <summary>
    /// The kind of a timeline step.
    /// </summary>
    public class BillStageType
    {
        public StageType Type { get; set; }
    }
}
