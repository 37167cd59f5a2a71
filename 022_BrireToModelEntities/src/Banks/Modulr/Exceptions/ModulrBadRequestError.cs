/*
 * Immutable holder for one field, code and message triple; the constructor stores any value,
 * including null, without checks.
 */
namespace BrireTo.Model.Entities.Banks.Modulr.Exceptions
{
    public class ModulrBadRequestError
    {
        public string Field { get; }
        public string Code { get; }
        public string Message { get; }

        public ModulrBadRequestError(string field, string code, string message)
        {
            Field = field;
            Code = code;
            Message = message;
        }
    }
}
