/*
 * Renders a document's oral questions as two numbered lists, one for questions to ministers and
 * one for questions to members, inside a single wrapping div. BuildRenderTree asks the two filter
 * methods for their items and passes each list to RenderQuestions. That method writes a heading
 * and one list entry per question, and writes nothing at all for an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using HouseWeb.Client.Content;
using HouseWeb.Core.Domain.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace HouseWeb.Client.Components.View
{
    public class ViewOralQuestions : ComponentBase
    {
        /// <summary>
        /// When this is null, both filter methods return empty lists and only the empty wrapper div
        /// is rendered.
        /// </summary>
        [Parameter]
        public Document Document { get; set; }

        [Inject]
        ILanguageStore Content { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "view-oral-question");

            // Each section gets its own region because RenderQuestions reuses the same sequence
            // numbers on every call, so the two sections are diffed independently.
            builder.OpenRegion(2);
            RenderQuestions(builder, ToMinisters(), "Questions to Ministers", "Question to Minister");
            builder.CloseRegion();

            builder.OpenRegion(3);
            RenderQuestions(builder, ToMembers(), "Questions to Members", "Question to Member");
            builder.CloseRegion();

            builder.CloseElement();
        }

        void RenderQuestions(RenderTreeBuilder builder, IList<QuestionItem> questions, string pluralHeading, string singleHeading)
        {
            if (questions.Count > 0)
            {
                // A single question gets the singular heading and two or more get the plural one.
                // Each branch uses distinct sequence numbers, so the renderer treats them as
                // different headings.
                if (questions.Count > 1)
                {
                    builder.OpenElement(0, "h3");
                    builder.AddAttribute(1, "class", "mb-2");
                    builder.AddContent(2, pluralHeading);
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(3, "h3");
                    builder.AddAttribute(4, "class", "mb-2");
                    builder.AddContent(5, singleHeading);
                    builder.CloseElement();
                }

                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "mb-2");
                builder.OpenElement(8, "ol");

                foreach (var question in questions)
                {
                    // The entry reads "FROM to the TO: body", using "to" when QuestionType is
                    // exactly "Member". That check is case-sensitive, unlike the lowercased
                    // QuestionToType match in the filters.
                    var toTheText = "to the";
                    if (question.QuestionType == "Member")
                    {
                        toTheText = "to";
                    }

                    builder.OpenElement(9, "li");

                    builder.OpenElement(10, "span");
                    builder.AddAttribute(11, "class", "text-uppercase");
                    builder.OpenElement(12, "strong");
                    builder.AddContent(13, question.QuestionFrom);
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.AddContent(14, " ");
                    builder.AddContent(15, toTheText);
                    builder.AddContent(16, " ");

                    builder.OpenElement(17, "span");
                    builder.OpenElement(18, "strong");
                    builder.AddContent(19, question.QuestionTo);
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.AddContent(20, ": ");
                    builder.AddContent(21, question.Body);

                    // A non-empty translation is added after the body as an italic paragraph
                    // preceded by a line break.
                    if (!string.IsNullOrEmpty(question.BodyTranslation))
                    {
                        builder.OpenElement(22, "p");
                        builder.AddMarkupContent(23, "<br>");
                        builder.OpenElement(24, "em");
                        builder.AddContent(25, question.BodyTranslation);
                        builder.CloseElement();
                        builder.CloseElement();
                    }

                    builder.CloseElement();
                }

                // This closes the ol and then the surrounding div, in that order.
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Picks the items whose QuestionToType lowercases to "tominister", ordered by OrderNumber.
        /// The null-conditional chain gives null when Document is null, and the coalesce turns that
        /// into an empty list.
        /// </summary>
        IList<QuestionItem> ToMinisters()
        {
            var toMinisters = Document?
                .Items
                .Where(x => x.QuestionToType.ToLower() == "tominister")?
                .OrderBy(o => o.OrderNumber)
                .ToList();

            return toMinisters ?? new List<QuestionItem>();
        }

        /// <summary>
        /// Works the same way as ToMinisters but matches "tomember".
        /// </summary>
        IList<QuestionItem> ToMembers()
        {
            var toMembers = Document?
                .Items
                .Where(x => x.QuestionToType.ToLower() == "tomember")?
                .OrderBy(o => o.OrderNumber)
                .ToList();

            return toMembers ?? new List<QuestionItem>();
        }
    }
}
