/*
 * The case that SortItems puts each string in.
 */
namespace IXVEVO.TouchpointAnalyticsClient.Commons.Enums
{
    public enum StringValueCaseTypeEnum
    {
        Lower = 0
    }
}
