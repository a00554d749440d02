/*
 * Renders one video card for a bill: an optional thumbnail, then a column with the title linked to
 * the video in a new tab, a muted date and duration line, and optional subject and people lines.
 * Every field is read through a null-conditional access, so a null BillVideo still renders the
 * card's frame.
 */
using HouseWeb.Client.Content;
using HouseWeb.Core.Domain.Models.Search;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace HouseWeb.Client.Components.View.Bill
{
    /// <summary>
    /// One video of a bill's debate: its thumbnail, title linked to the video, date, duration,
    /// subjects and speakers.
    /// </summary>
    public class ViewBillVideo : ComponentBase
    {
        [Parameter] public SearchedItem? BillVideo { get; set; }

        [Inject] private ILanguageStore Content { get; set; } = default!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "view-bill-video d-flex gap-3 py-3 border-bottom");
            builder.AddAttribute(2, "data-test-ref", "BillVideo");
            // The image is left out entirely when ThumbnailUrl is null or empty; its empty alt
            // text marks it as decorative.
            if (!string.IsNullOrEmpty(BillVideo?.ThumbnailUrl))
            {
                builder.OpenElement(3, "img");
                builder.AddAttribute(4, "src", BillVideo.ThumbnailUrl);
                builder.AddAttribute(5, "alt", "");
                builder.AddAttribute(6, "width", "160");
                builder.CloseElement();
            }
            builder.OpenElement(7, "div");
            builder.OpenElement(8, "a");
            builder.AddAttribute(9, "class", "theme-link fw-bold");
            // VimeoUrl is preferred, and TitleUrl is used only when VimeoUrl is null.
            builder.AddAttribute(10, "href", BillVideo?.VimeoUrl ?? BillVideo?.TitleUrl);
            builder.AddAttribute(11, "target", "_blank");
            builder.AddContent(12, BillVideo?.Title);
            builder.CloseElement();
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "text-muted");
            // Null or empty parts are dropped before joining, so a date alone shows without a
            // separator and two missing parts leave the line empty.
            builder.AddContent(15, string.Join(" · ", new[] { BillVideo?.Date, BillVideo?.Duration }.Where(x => !string.IsNullOrEmpty(x))));
            builder.CloseElement();
            // Each line gets its own region sequence, 16 or 17, so the inner numbers that
            // RenderPairs reuses stay distinct.
            RenderPairs(builder, 16, "Subject", BillVideo?.Subject);
            RenderPairs(builder, 17, "People", BillVideo?.People);
            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderPairs(RenderTreeBuilder builder, int sequence, string label, IEnumerable<KeyValuePair<string, string>>? pairs)
        {
            // A null or empty collection renders nothing, not even the label.
            if (pairs == null || !pairs.Any())
                return;

            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            // Only the keys are shown, comma-separated, and the values are never rendered; the
            // keys "Health" and "Environment" give "Subject: Health, Environment", with the label
            // translated.
            builder.AddContent(1, $"{Content.Translate(label)}: {string.Join(", ", pairs.Select(p => p.Key))}");
            builder.CloseElement();
            builder.CloseRegion();
        }
    }
}
