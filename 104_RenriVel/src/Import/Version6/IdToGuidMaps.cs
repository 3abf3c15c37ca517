/*
 * Groups three separate id-to-GUID maps, so one numeric id can map to different GUIDs for
 * accounts, signatures and templates.
 */
namespace RenriVel.Import.Version6
{
	internal class IdToGuidMaps
	{
		private IdToGuidMap accounts = new IdToGuidMap();
		private IdToGuidMap signatures = new IdToGuidMap();
		private IdToGuidMap templates = new IdToGuidMap();

		public IdToGuidMap Accounts => this.accounts;

		public IdToGuidMap Signatures => this.signatures;

		public IdToGuidMap Templates => this.templates;
	}
}
