/*
 * Carries the criteria of one search: keyword and category filters, date ranges and periods, bill
 * stage options, termination reasons, sorting and paging. A new instance sorts by Date descending,
 * ten per page, on page 1, with no document preset. SetFieldsToDefault clears the user-entered
 * filters while leaving Id, DocumentPreset, sorting, PageSize, BeforeCommittee, BillTab,
 * IncludeBillStages and the restricted dates as they were.
 */
namespace HouseWeb.Core.Domain.Models.Search;

using System;
using System.Collections.Generic;
using HouseWeb.Core.Domain.Models.Determinations;

public class SearchFilters
{
    public string Id { get; set; }
    public DocumentSet DocumentPreset { get; set; } = DocumentSet.Empty;
    public string Keyword { get; set; }
    public string SelectCommittee { get; set; }
    public string ItemType { get; set; }
    public string ItemSubType { get; set; }
    /// <summary>
    /// Multi-value filters start as empty lists rather than null, so callers can add to them
    /// straight away.
    /// </summary>
    public IList<string> Status { get; set; } = new List<string>();
    public IList<string> DocumentTypes { get; set; } = new List<string>();
    public bool? BeforeCommittee { get; set; } = null;
    public string BillStage { get; set; }
    public IList<string> BillStages { get; set; } = new List<string>();
    public string BillTab { get; set; }
    public string BillId { get; set; }
    public bool? IncludeBillStages { get; set; }
    public string Subject { get; set; }
    public string Person { get; set; }
    public string Parliament { get; set; }
    public DateTime? DateFrom { get; set; }
    public DateTime? DateTo { get; set; }
    public string DatePeriod { get; set; }
    public DateTime? RestrictedFrom { get; set; }
    public DateTime? RestrictedTo { get; set; }
    public string TerminatedReason { get; set; }
    public IList<string> TerminatedReasons { get; set; } = new List<string>();
    public SearchColumn Column { get; set; } = SearchColumn.Date;
    /// <summary>
    /// Together with Column, a new filter lists the newest items first.
    /// </summary>
    public SearchDirection Direction { get; set; } = SearchDirection.Desc;
    public int PageSize { get; set; } = 10;
    /// <summary>
    /// Page numbering starts at 1, both here and after SetFieldsToDefault.
    /// </summary>
    public int Page { get; set; } = 1;

    /// <summary>
    /// Assigns fresh lists rather than clearing the old ones, so a list a caller still holds from
    /// before keeps its contents.
    /// </summary>
    public void SetFieldsToDefault()
    {
        Keyword = null;
        SelectCommittee = null;
        ItemType = null;
        ItemSubType = null;
        Status = new List<string>();
        BillStage = null;
        BillStages = new List<string>();
        DocumentTypes = new List<string>();
        BillId = null;
        Subject = null;
        Person = null;
        Parliament = null;
        DatePeriod = null;
        DateFrom = null;
        DateTo = null;
        TerminatedReason = null;
        TerminatedReasons = new List<string>();
        // The cleared search starts again from its first page.
        Page = 1;
    }
}
