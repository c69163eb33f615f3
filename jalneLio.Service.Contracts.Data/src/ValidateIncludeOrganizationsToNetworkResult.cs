/*
 * Outcome of checking organizations before including them in a network. It splits organizations
 * into available, already in a scheduled task and unavailable, and also lists wrong CRM ids and
 * holds the target network. Every member is required and is set only by the constructor.
 */
namespace jalneLio.Service.Contracts.Data
{
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	[DataContract]
	public class ValidateIncludeOrganizationsToNetworkResult
	{
		public ValidateIncludeOrganizationsToNetworkResult(IList<OrganizationShort> availableOrganizations,
			IList<OrganizationShort> scheduledTaskOrganizations, IList<OrganizationShort> unavailableOrganizations,
			IList<string> wrongCrmIdList, Network network)
		{
			// The lists are stored by reference, not copied, so later changes the caller makes to
			// them show up here.
			this.AvailableOrganizations = availableOrganizations;
			this.ScheduledTaskOrganizations = scheduledTaskOrganizations;
			this.UnavailableOrganizations = unavailableOrganizations;
			this.WrongCrmIdList = wrongCrmIdList;
			this.Network = network;
		}

		[DataMember(IsRequired = true)]
		public IList<OrganizationShort> AvailableOrganizations { get; private set; }

		[DataMember(IsRequired = true)]
		public IList<OrganizationShort> ScheduledTaskOrganizations { get; private set; }

		[DataMember(IsRequired = true)]
		public IList<OrganizationShort> UnavailableOrganizations { get; private set; }

		[DataMember(IsRequired = true)]
		public IList<string> WrongCrmIdList { get; private set; }

		[DataMember(IsRequired = true)]
		public Network Network { get; private set; }
	}
}
