/*
 * Languages content may be offered in: English and Māori.
 */
namespace HouseWeb.Core.Domain.Models;

public enum Language
{
    English,
    Māori
}
