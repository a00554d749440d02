/*
 * Defines bill stages, numbered zero to seven in declaration order from INTRODUCED to
 * BILL_DIVIDED, and a Parent/Child enum.
 */
namespace HouseWeb.Web.Client.Shared.Bills
{
    public enum DividedType
    {
        Parent,
        Child
    }

    public enum StageType
    {
        INTRODUCED,
        FIRST_READING,
        SELECT_COMMITTEE,
        SECOND_READING,
        COMMITTEE_OF_WHOLE_HOUSE,
        THIRD_READING,
        ROYAL_ASSENT,
        BILL_DIVIDED
    }
}
