/*
 * Adds logon credentials to the taker session settings; VerifySettings appends one message per
 * blank credential to the base list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BrireTo.FIXBaseProviders.Sessions;

namespace BrireTo.PXM
{
  public class PrimeXMSessionInfo : TakerSessionInfo
  {
    [Category("Authentication")]
    public string Username { get; set; } = string.Empty;

    [Category("Authentication")]
    [PasswordPropertyText(true)]
    public string Password { get; set; } = string.Empty;

    public override string[] VerifySettings()
    {
      var errors = new List<string>(base.VerifySettings());
      if (String.IsNullOrWhiteSpace(Username))
        errors.Add("Username is not set");
      if (String.IsNullOrWhiteSpace(Password))
        errors.Add("Password is not set");

      return errors.ToArray();
    }
  }
}
