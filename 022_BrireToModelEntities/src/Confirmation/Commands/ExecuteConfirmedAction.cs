/*
 * MediatR requests that carry a confirmed action's id to its handler; each subclass adds the data
 * its own action needs.
 */
using System;
using MediatR;

namespace BrireTo.Model.Entities.Confirmation.Commands
{
    /// <summary>
    /// The command a confirmed action hands to its handler to run.
    /// </summary>
    public abstract class ExecuteConfirmedAction : IRequest
    {
        protected ExecuteConfirmedAction(Guid actionId)
        {
            ActionId = actionId;
        }

        public Guid ActionId { get; }
    }

    /// <summary>
    /// Adds the wallet withdrawal's payload to the action id; both are set once in the constructor
    /// and never change.
    /// </summary>
    public sealed class ExecuteWithdrawalFromWallet : ExecuteConfirmedAction
    {
        public ExecuteWithdrawalFromWallet(Guid actionId, WithdrawFromWallet.Payload payload) : base(actionId)
        {
            Payload = payload;
        }

        public WithdrawFromWallet.Payload Payload { get; }
    }
}
