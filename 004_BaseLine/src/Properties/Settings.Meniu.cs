using System.Configuration;

namespace BaseLine.Properties
{
	/// <summary>The settings of the main menu's update, keyboard and meal-voucher items, and their saving.</summary>
	public sealed partial class Settings
	{
		/// <summary>The folder the updates are taken from (relative to the program's folder); it stands for the update server.</summary>
		[UserScopedSetting, DefaultSettingValue("../../../../stubs/Update")]
		public string CaleActualizari { get => (string)this[nameof(CaleActualizari)]; set => this[nameof(CaleActualizari)] = value; }

		/// <summary>The on-screen keyboard program; empty for the program's own keyboard.</summary>
		[UserScopedSetting, DefaultSettingValue("")]
		public string TastaturaVirtuala { get => (string)this[nameof(TastaturaVirtuala)]; set => this[nameof(TastaturaVirtuala)] = value; }

		/// <summary>The values of the meal vouchers, separated by ';' (globalShare.ValoriTichete).</summary>
		[UserScopedSetting, DefaultSettingValue("")]
		public string BonuriValorice { get => (string)this[nameof(BonuriValorice)]; set => this[nameof(BonuriValorice)] = value; }

		/// <summary>
		/// Mono's settings provider writes a value that was not set in this run as empty, and reads it back so; each value
		/// is set to itself first, so that the file keeps them all.
		/// </summary>
		public override void Save()
		{
			foreach (SettingsProperty setare in Properties)
				this[setare.Name] = this[setare.Name];
			base.Save();
		}
	}
}
