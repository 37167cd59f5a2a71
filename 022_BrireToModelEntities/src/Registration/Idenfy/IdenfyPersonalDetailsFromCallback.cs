/*
 * Immutable, value-equal record holding four personal-detail strings.
 */
namespace BrireTo.Model.Entities.Registration.Idenfy
{
   /// <summary>
   /// DateOfBirth stays plain text and is never parsed here.
   /// </summary>
   public sealed record IdenfyPersonalDetailsFromCallback(string PassportNumber, string NationalNumber, string DateOfBirth,
      string Nationality);
}
