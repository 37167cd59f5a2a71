/*
 * Derives string keys from account data: orders are keyed by their Order.ID field, and positions
 * by five instrument fields.
 */
using BrireTo;
using System;
using System.Collections.Generic;

namespace BrireTo.Controls.Data.Account
{
    class OrderKey:AccountDataKey
    {
        public OrderKey(BrireTo.AccountData data) : base(data)
        {
            key = GetFieldAsString("Order.ID");
        }
    }

    class PositionKey : AccountDataKey
    {
        public PositionKey(BrireTo.AccountData data) : base(data)         {
            List<string> tmp = new List<string>();
            tmp.Add(GetFieldAsString("Symbol"));
            tmp.Add(GetFieldAsString("Currency"));
            tmp.Add(GetFieldAsString("Maturity"));
            tmp.Add(GetFieldAsString("PutOrCall"));
            tmp.Add(GetFieldAsString("Strike"));
            // The fields are joined with single spaces, so values X, Y, Z, P and Q give "X Y Z P
            // Q", and an empty field leaves two spaces side by side.
            key = String.Join(" ", tmp);
        }
    }

}
