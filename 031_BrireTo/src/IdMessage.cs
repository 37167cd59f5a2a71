/*
 * Event that carries an ExecutionMessage together with an integer id, both set once at
 * construction.
 */
using System.Data.Odbc;
using BrireTo;

namespace BrireTo
{
    class IdMessage : Event
    {
        public int Id;

        public ExecutionMessage Message;

        public IdMessage(int id, ExecutionMessage message)
        {
            this.Id = id;

            this.Message = message;
        }
    }
}
