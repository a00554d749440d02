/*
 * Shows a single attachment and reports its size in megabytes.
 */
using HouseWeb.Core.Domain.Models;
using Microsoft.AspNetCore.Components;

namespace HouseWeb.Client.Components.View;

public partial class ViewAttachment : ComponentBase
{
    [Parameter] public DocumentType? ParentType { get; set; }

    [Parameter] public DocumentAttachment? Attachment { get; set; }

    public double ConvertBytesToMB
    {
        get
        {
            int calcTo2DP = 100;
            double? sizeInMB = Attachment?.AttachmentSize / 1048576.0;
            // Rounds down to two decimals: 1,600,000 bytes gives 1.5258…, times 100 is 152.58,
            // floored to 152, so 1.52.
            return Math.Floor(calcTo2DP * Convert.ToDouble(sizeInMB)) / calcTo2DP;
        }
    }
}
