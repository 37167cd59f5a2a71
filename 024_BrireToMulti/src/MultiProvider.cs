/*
 * Acts as a single provider that fronts a data provider and an execution provider, which derived
 * classes assign. Before connecting, it gives both its own Id and collects validation errors from
 * the enabled sessions. Connect and disconnect calls are forwarded to both, and its status is then
 * recomputed from theirs whenever a status-change event arrives. Orders go to the execution
 * provider and subscriptions go to the data provider.
 */
using BrireTo;
using System;
using System.Collections.Generic;

namespace BrireTo.Multi
{
	public abstract class MultiProvider : MultisessionProvider, IDataProvider
	{
		#region Fields

		protected IDataProvider DataProvider;
		protected IExecutionProvider ExecutionProvider;

		#endregion

		#region Constructors

		protected MultiProvider(Framework framework) : base(framework)
		{
			// Every provider status change arrives here, and the handler keeps only those that
			// come from the child providers.
			framework.EventManager.Dispatcher.ProviderStatusChanged += OnProviderStatusChanged;
		}


		#endregion

		private void OnProviderStatusChanged(object sender, ProviderEventArgs args)
		{
			IProvider provider = args.Provider;
			// Children share this provider's Id, which SetProvidersSettings assigns. MultiProvider
			// instances are excluded so that this provider's own status changes do not trigger a
			// recompute.
			if (provider.Id == base.Id && !(provider is MultiProvider))
			{
				if (DataProvider == null && ExecutionProvider == null)
					return;

				ProviderStatus data;
				ProviderStatus execution;

				// With only one child present, its status stands in for both.
				if (DataProvider == null)
					data = execution = ExecutionProvider.Status;

				else if (ExecutionProvider == null)
					data = execution = DataProvider.Status;

				else
				{
					data = DataProvider.Status;
					execution = ExecutionProvider.Status;
				}

				// For example, if data is Connected and execution is Disconnected, none of the
				// first three cases matches, so the status becomes Disconnecting.
				if (data == ProviderStatus.Connected && execution == ProviderStatus.Connected)
					base.Status = ProviderStatus.Connected;

				else if (data == ProviderStatus.Disconnected && execution == ProviderStatus.Disconnected)
					base.Status = ProviderStatus.Disconnected;

				else if (data == ProviderStatus.Connecting || execution == ProviderStatus.Connecting)
					base.Status = ProviderStatus.Connecting;

				else
					base.Status = ProviderStatus.Disconnecting;
			}
		}


		protected override Type SessionInfoType
		{
			get { return typeof(TypedSessionInfo); }
		}

		protected override void OnConnect()
		{
			// Connecting only starts from the disconnected state, and only when the provider is
			// enabled.
			if (!Enabled || !IsDisconnected)
				return;

			this.Status = ProviderStatus.Connecting;

			// verify settings
			List<string> errors = SetProvidersSettings();
			foreach (string error in errors)
				base.EmitError(error);

			// Any error stops the connect before either child is contacted, and sets the status
			// back to Disconnected.
			if (errors.Count > 0)
			{
				base.Status = ProviderStatus.Disconnected;
				return;
			}

			// The Connected status is not set here; it follows later through
			// OnProviderStatusChanged once the children report.
			if (DataProvider != null)
				DataProvider.Connect();

			if (ExecutionProvider != null)
				ExecutionProvider.Connect();
		}

		protected override void OnDisconnect()
		{
			if (!IsConnected && !IsConnecting)
				return;

			Status = ProviderStatus.Disconnecting;

			if (DataProvider != null)
				DataProvider.Disconnect();

			if (ExecutionProvider != null)
				ExecutionProvider.Disconnect();
		}

		protected virtual List<string> SetProvidersSettings()
		{
			List<string> errors = new List<string>();

			if (DataProvider == null && ExecutionProvider == null)
				errors.Add("Providers not defined.");

			if (DataProvider != null)
				DataProvider.Id = Id;

			if (ExecutionProvider != null)
				ExecutionProvider.Id = Id;

			// Sessions that are disabled are not validated.
			foreach (SessionInfo session in Sessions)
				if (session.Enabled)
					errors.AddRange(session.VerifySettings());

			return errors;
		}	//SetProvidersSettings()


		public override void Send(ExecutionCommand command)
		{
			// Both this provider and the execution provider must be Connected, otherwise the
			// command is rejected.
			if (Status == ProviderStatus.Connected && ExecutionProvider != null && ExecutionProvider.Status == ProviderStatus.Connected)
				ExecutionProvider.Send(command);

			else
				base.Reject(command, "Provider is not connected.");
		}

		public override void Subscribe(Instrument instrument)
		{
			if (Status == ProviderStatus.Connected && DataProvider != null && DataProvider.Status == ProviderStatus.Connected)
				DataProvider.Subscribe(instrument);

			else
				base.EmitError("Provider is not connected.");
		}

		public override void Unsubscribe(Instrument instrument)
		{
			if (Status == ProviderStatus.Connected && DataProvider != null && DataProvider.Status == ProviderStatus.Connected)
				DataProvider.Unsubscribe(instrument);

			else
				base.EmitError("Provider is not connected.");
		}

	} //class MultiProvider
} //namespace
