/*
 * One entry in a document's Items list: its text, an optional translation, an order number, sender
 * and recipient fields and type labels, all plain strings.
 */
namespace HouseWeb.Core.Domain.Models;

public class QuestionItem
{
    public string Id { get; set; }
    public string Title { get; set; }
    public string Body { get; set; }
    public string BodyTranslation { get; set; }
    public int? OrderNumber { get; set; }
    public string QuestionFrom { get; set; }
    public string QuestionTo { get; set; }
    public string QuestionToType { get; set; }
    public string QuestionType { get; set; }
    public string QuestionHeader { get; set; }
}
