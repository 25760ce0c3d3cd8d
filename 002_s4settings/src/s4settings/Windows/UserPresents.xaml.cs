/*
 * Edits presets stored as DWORD values in the current user's registry through a WPF window of
 * numeric text boxes, keyed by profile and mode: recruit counts and good distribution values for
 * the four races named in the value names. load() reads every value for the current
 * selected_profile and selected_mode into the boxes, falling back to the literal defaults written
 * beside each read, and save() writes the boxes back under the same names together with the
 * active-profile number. The profile and mode combo-box handlers update those two fields and
 * reload unless copy mode is ticked, so switching with copy mode on and then saving copies the
 * shown values to the new selection. Saving runs only after all_boxes_valid confirms every value
 * box parses as an int, reset reloads under the mode "0", and closing the window ends the process.
 */
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace s4settings.Windows
{
	public partial class UserPresents : Window
	{
		/// <summary>
		/// Guards ComboBox_Profile_OnSelectionChanged: the first call only sets this to true and
		/// returns, leaving selected_profile and the boxes untouched; every later call goes
		/// through.
		/// </summary>
		bool first_run_ComboBox_Profile_OnSelectionChanged = false;
		/// <summary>
		/// The same one-shot guard for ComboBox_Mode_OnSelectionChanged. Once true it stays true
		/// for the life of the window, so only the very first mode change is skipped.
		/// </summary>
		bool first_run_ComboBox_Mode_OnSelectionChanged = false;

		/// <summary>
		/// Profile number as text, spliced into every value name as "Profile" + selected_profile.
		/// When the active checkbox is ticked, save() passes it to int.Parse for the active-profile
		/// value, so it has to stay a decimal number. It starts at "1" and changes only in the
		/// profile combo-box handler.
		/// </summary>
		string selected_profile = "1";
		/// <summary>
		/// Mode text spliced in after "Recruit" or "GoodDistribution" in each value name, e.g.
		/// "Profile1RecruitHG-RNDRomanSettlerCarrier" for the starting values. It also picks the
		/// geologist default in on_game_mode_geologist. "HG-RND" contains none of HD, MG or LG, so
		/// it falls through to the final return of 5. Button_Reset_Click swaps it briefly to "0".
		/// </summary>
		string selected_mode = "HG-RND";
		/// <summary>
		/// Profile number read from UserPresetsActiveProfile on each load(). It decides the active
		/// checkbox state, and save() writes it back, replaced by selected_profile only when that
		/// checkbox is ticked.
		/// </summary>
		string active_profile = "1";

		/// <summary>
		/// Builds the window and shows the stored values for profile "1" and mode "HG-RND" right
		/// away.
		/// </summary>
		public UserPresents()
		{
			// Must run before load(), because load() writes into the named text boxes and checkbox
			// that InitializeComponent connects from the markup; before this call those fields are
			// still null.
			InitializeComponent();

			// Only reads. Nothing reaches the registry until the user saves.
			load();
		}

		/// <summary>
		/// Fills every value box for the current selected_profile and selected_mode and sets the
		/// active checkbox. Each read goes through RegistryGetValueInt, which returns the literal
		/// default given here when the UserPresets key or the named value is missing, so a machine
		/// with no stored presets shows exactly these defaults. Whatever the user typed in the
		/// boxes is overwritten, which is why the combo-box handlers skip this call in copy mode.
		/// </summary>
		private void load()
		{
			// This value lives on the Game key itself, not under UserPresets. Even so,
			// RegistryGetValueInt returns the default 1 whenever the UserPresets subkey is absent,
			// even if this value exists. The int is turned back into text so it can be compared
			// with selected_profile.
			active_profile = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game", "UserPresetsActiveProfile", 1).ToString();

			// Plain string comparison. The box is ticked only when the profile being edited is the
			// stored active one: active "2" with selected "2" ticks it, while selected "1" clears
			// it.
			if (active_profile == selected_profile)
			{
				CheckBox_ActiveProfile.IsChecked = true;
			} else
			{
				CheckBox_ActiveProfile.IsChecked = false;
			}

			// Roman recruit block. Each race has five values (carrier, digger, builder, geologist,
			// pioneer) named "Profile{profile}Recruit{mode}{Race}Settler{Job}". Carriers, diggers
			// and builders default to 5.
			Box_RecruitCurrentRomanSettlerCarrier.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "RomanSettlerCarrier", 5).ToString();
			Box_RecruitCurrentRomanSettlerDigger.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "RomanSettlerDigger", 5).ToString();
			Box_RecruitCurrentRomanSettlerBuilder.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "RomanSettlerBuilder", 5).ToString();
			// The geologist default depends on the mode text: 5 for HD, 3 for MG, 2 for LG,
			// otherwise 5. For a mode such as "MG-x", an unset value therefore shows 3.
			Box_RecruitCurrentRomanSettlerGeologist.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "RomanSettlerGeologist", on_game_mode_geologist()).ToString();
			// Pioneers default to 0, the only recruit job with a zero default.
			Box_RecruitCurrentRomanSettlerPioneer.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "RomanSettlerPioneer", 0).ToString();

			// Viking recruit block, with the same job names and defaults as the Roman one and only
			// the race part of the name changed.
			Box_RecruitCurrentVikingSettlerCarrier.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "VikingSettlerCarrier", 5).ToString();
			Box_RecruitCurrentVikingSettlerDigger.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "VikingSettlerDigger", 5).ToString();
			Box_RecruitCurrentVikingSettlerBuilder.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "VikingSettlerBuilder", 5).ToString();
			// Same mode-dependent geologist default. on_game_mode_geologist runs once per race,
			// four times per load, and always sees the same selected_mode, so all four races get
			// the same fallback.
			Box_RecruitCurrentVikingSettlerGeologist.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "VikingSettlerGeologist", on_game_mode_geologist()).ToString();
			Box_RecruitCurrentVikingSettlerPioneer.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "VikingSettlerPioneer", 0).ToString();

			// Maya recruit block, same pattern and defaults.
			Box_RecruitCurrentMayaSettlerCarrier.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "MayaSettlerCarrier", 5).ToString();
			Box_RecruitCurrentMayaSettlerDigger.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "MayaSettlerDigger", 5).ToString();
			Box_RecruitCurrentMayaSettlerBuilder.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "MayaSettlerBuilder", 5).ToString();
			Box_RecruitCurrentMayaSettlerGeologist.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "MayaSettlerGeologist", on_game_mode_geologist()).ToString();
			Box_RecruitCurrentMayaSettlerPioneer.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "MayaSettlerPioneer", 0).ToString();

			// Trojan recruit block, the last of the four. Together the recruit section reads
			// twenty values.
			Box_RecruitCurrentTrojanSettlerCarrier.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "TrojanSettlerCarrier", 5).ToString();
			Box_RecruitCurrentTrojanSettlerDigger.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "TrojanSettlerDigger", 5).ToString();
			Box_RecruitCurrentTrojanSettlerBuilder.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "TrojanSettlerBuilder", 5).ToString();
			Box_RecruitCurrentTrojanSettlerGeologist.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "TrojanSettlerGeologist", on_game_mode_geologist()).ToString();
			Box_RecruitCurrentTrojanSettlerPioneer.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "TrojanSettlerPioneer", 0).ToString();


			// Good distribution section. Each name is
			// "Profile{profile}GoodDistribution{mode}{Race}{Good}{Building}". Within one race, the
			// defaults of the buildings sharing a good add up to 100; the four Roman coal entries,
			// for example, are 25 + 25 + 25 + 25. Nothing in this window checks that sum once
			// values are edited or saved.
			Box_GoodDistributionCurrentRomanCoalToolsmith.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanCoalToolsmith", 25).ToString();
			Box_GoodDistributionCurrentRomanCoalWeapeonsmith.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanCoalWeapeonsmith", 25).ToString();
			Box_GoodDistributionCurrentRomanCoalIronmelt.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanCoalIronmelt", 25).ToString();
			Box_GoodDistributionCurrentRomanCoalGoldmelt.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanCoalGoldmelt", 25).ToString();
			// Roman iron defaults: toolsmith 30, weapeonsmith 40, shipyard 15 and vehiclehall 15,
			// which is 100 in total.
			Box_GoodDistributionCurrentRomanIronToolsmith.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanIronToolsmith", 30).ToString();
			Box_GoodDistributionCurrentRomanIronWeapeonsmith.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanIronWeapeonsmith", 40).ToString();
			Box_GoodDistributionCurrentRomanIronShipyard.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanIronShipyard", 15).ToString();
			Box_GoodDistributionCurrentRomanIronVehiclehall.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanIronVehiclehall", 15).ToString();
			// Bread is spread over five mines. The defaults are 80 + 0 + 0 + 0 + 20, so only the
			// coal and stone mines receive any.
			Box_GoodDistributionCurrentRomanBreadCoalmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanBreadCoalmine", 80).ToString();
			Box_GoodDistributionCurrentRomanBreadGoldmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanBreadGoldmine", 0).ToString();
			Box_GoodDistributionCurrentRomanBreadIronmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanBreadIronmine", 0).ToString();
			Box_GoodDistributionCurrentRomanBreadSulfurmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanBreadSulfurmine", 0).ToString();
			Box_GoodDistributionCurrentRomanBreadStonemine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanBreadStonemine", 20).ToString();
			// Meat defaults put 50 on the iron mine and 50 on the sulfur mine, and zero on the
			// coal, gold and stone mines.
			Box_GoodDistributionCurrentRomanMeatCoalmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanMeatCoalmine", 0).ToString();
			Box_GoodDistributionCurrentRomanMeatGoldmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanMeatGoldmine", 0).ToString();
			Box_GoodDistributionCurrentRomanMeatIronmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanMeatIronmine", 50).ToString();
			Box_GoodDistributionCurrentRomanMeatSulfurmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanMeatSulfurmine", 50).ToString();
			Box_GoodDistributionCurrentRomanMeatStonemine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanMeatStonemine", 0).ToString();
			// Fish defaults put the whole 100 on the gold mine and zero on the other four.
			Box_GoodDistributionCurrentRomanFishCoalmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanFishCoalmine", 0).ToString();
			Box_GoodDistributionCurrentRomanFishGoldmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanFishGoldmine", 100).ToString();
			Box_GoodDistributionCurrentRomanFishIronmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanFishIronmine", 0).ToString();
			Box_GoodDistributionCurrentRomanFishSulfurmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanFishSulfurmine", 0).ToString();
			Box_GoodDistributionCurrentRomanFishStonemine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanFishStonemine", 0).ToString();
			// Grain defaults: mill 40, animal ranch 40, donkey farm 20.
			Box_GoodDistributionCurrentRomanGrainMill.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanGrainMill", 40).ToString();
			Box_GoodDistributionCurrentRomanGrainAnimalranch.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanGrainAnimalranch", 40).ToString();
			Box_GoodDistributionCurrentRomanGrainDonkyfarm.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanGrainDonkyfarm", 20).ToString();
			// Roman water has three consumers at 40 + 40 + 20. The Viking and Maya water groups
			// add a fourth building and so use a different split.
			Box_GoodDistributionCurrentRomanWaterBakery.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanWaterBakery", 40).ToString();
			Box_GoodDistributionCurrentRomanWaterAnimalranch.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanWaterAnimalranch", 40).ToString();
			Box_GoodDistributionCurrentRomanWaterDonkyfarm.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanWaterDonkyfarm", 20).ToString();
			// The Viking block starts here. Its coal, iron, bread, meat, fish and grain defaults
			// match the Roman block exactly.
			Box_GoodDistributionCurrentVikingCoalToolsmith.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingCoalToolsmith", 25).ToString();
			Box_GoodDistributionCurrentVikingCoalWeapeonsmith.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingCoalWeapeonsmith", 25).ToString();
			Box_GoodDistributionCurrentVikingCoalIronmelt.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingCoalIronmelt", 25).ToString();
			Box_GoodDistributionCurrentVikingCoalGoldmelt.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingCoalGoldmelt", 25).ToString();
			Box_GoodDistributionCurrentVikingIronToolsmith.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingIronToolsmith", 30).ToString();
			Box_GoodDistributionCurrentVikingIronWeapeonsmith.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingIronWeapeonsmith", 40).ToString();
			Box_GoodDistributionCurrentVikingIronShipyard.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingIronShipyard", 15).ToString();
			Box_GoodDistributionCurrentVikingIronVehiclehall.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingIronVehiclehall", 15).ToString();
			// Same bread split as the Romans: 80 to the coal mine and 20 to the stone mine.
			Box_GoodDistributionCurrentVikingBreadCoalmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingBreadCoalmine", 80).ToString();
			Box_GoodDistributionCurrentVikingBreadGoldmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingBreadGoldmine", 0).ToString();
			Box_GoodDistributionCurrentVikingBreadIronmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingBreadIronmine", 0).ToString();
			Box_GoodDistributionCurrentVikingBreadSulfurmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingBreadSulfurmine", 0).ToString();
			Box_GoodDistributionCurrentVikingBreadStonemine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingBreadStonemine", 20).ToString();
			Box_GoodDistributionCurrentVikingMeatCoalmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingMeatCoalmine", 0).ToString();
			Box_GoodDistributionCurrentVikingMeatGoldmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingMeatGoldmine", 0).ToString();
			Box_GoodDistributionCurrentVikingMeatIronmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingMeatIronmine", 50).ToString();
			Box_GoodDistributionCurrentVikingMeatSulfurmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingMeatSulfurmine", 50).ToString();
			Box_GoodDistributionCurrentVikingMeatStonemine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingMeatStonemine", 0).ToString();
			Box_GoodDistributionCurrentVikingFishCoalmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingFishCoalmine", 0).ToString();
			Box_GoodDistributionCurrentVikingFishGoldmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingFishGoldmine", 100).ToString();
			Box_GoodDistributionCurrentVikingFishIronmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingFishIronmine", 0).ToString();
			Box_GoodDistributionCurrentVikingFishSulfurmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingFishSulfurmine", 0).ToString();
			Box_GoodDistributionCurrentVikingFishStonemine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingFishStonemine", 0).ToString();
			Box_GoodDistributionCurrentVikingGrainMill.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingGrainMill", 40).ToString();
			Box_GoodDistributionCurrentVikingGrainAnimalranch.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingGrainAnimalranch", 40).ToString();
			Box_GoodDistributionCurrentVikingGrainDonkyfarm.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingGrainDonkyfarm", 20).ToString();
			// Viking water has four consumers: bakery 30, ranch 30, donkey farm 15 and mead maker
			// hut 25, again 100 in total.
			Box_GoodDistributionCurrentVikingWaterBakery.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingWaterBakery", 30).ToString();
			Box_GoodDistributionCurrentVikingWaterAnimalranch.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingWaterAnimalranch", 30).ToString();
			Box_GoodDistributionCurrentVikingWaterDonkyfarm.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingWaterDonkyfarm", 15).ToString();
			Box_GoodDistributionCurrentVikingWaterMeadmakerhut.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingWaterMeadmakerhut", 25).ToString();
			// A log group appears only for Vikings and Trojans. The Viking split is sawmill 80 and
			// charcoal maker 20.
			Box_GoodDistributionCurrentVikingLogSawmill.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingLogSawmill", 80).ToString();
			Box_GoodDistributionCurrentVikingLogCharcoalmaker.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingLogCharcoalmaker", 20).ToString();
			// Maya coal has five consumers, the ammo maker hut being the fifth, so each default
			// drops to 20 (5 × 20 = 100). The Roman and Viking coal entries are 25 each across
			// four consumers.
			Box_GoodDistributionCurrentMayaCoalToolsmith.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaCoalToolsmith", 20).ToString();
			Box_GoodDistributionCurrentMayaCoalWeapeonsmith.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaCoalWeapeonsmith", 20).ToString();
			Box_GoodDistributionCurrentMayaCoalIronmelt.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaCoalIronmelt", 20).ToString();
			Box_GoodDistributionCurrentMayaCoalGoldmelt.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaCoalGoldmelt", 20).ToString();
			Box_GoodDistributionCurrentMayaCoalAmmomakerhut.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaCoalAmmomakerhut", 20).ToString();
			// Maya iron keeps the same 30/40/15/15 split as the other races.
			Box_GoodDistributionCurrentMayaIronToolsmith.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaIronToolsmith", 30).ToString();
			Box_GoodDistributionCurrentMayaIronWeapeonsmith.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaIronWeapeonsmith", 40).ToString();
			Box_GoodDistributionCurrentMayaIronShipyard.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaIronShipyard", 15).ToString();
			Box_GoodDistributionCurrentMayaIronVehiclehall.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaIronVehiclehall", 15).ToString();
			// Maya bread, meat and fish defaults repeat the Roman values line for line.
			Box_GoodDistributionCurrentMayaBreadCoalmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaBreadCoalmine", 80).ToString();
			Box_GoodDistributionCurrentMayaBreadGoldmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaBreadGoldmine", 0).ToString();
			Box_GoodDistributionCurrentMayaBreadIronmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaBreadIronmine", 0).ToString();
			Box_GoodDistributionCurrentMayaBreadSulfurmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaBreadSulfurmine", 0).ToString();
			Box_GoodDistributionCurrentMayaBreadStonemine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaBreadStonemine", 20).ToString();
			Box_GoodDistributionCurrentMayaMeatCoalmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaMeatCoalmine", 0).ToString();
			Box_GoodDistributionCurrentMayaMeatGoldmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaMeatGoldmine", 0).ToString();
			Box_GoodDistributionCurrentMayaMeatIronmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaMeatIronmine", 50).ToString();
			Box_GoodDistributionCurrentMayaMeatSulfurmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaMeatSulfurmine", 50).ToString();
			Box_GoodDistributionCurrentMayaMeatStonemine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaMeatStonemine", 0).ToString();
			Box_GoodDistributionCurrentMayaFishCoalmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaFishCoalmine", 0).ToString();
			Box_GoodDistributionCurrentMayaFishGoldmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaFishGoldmine", 100).ToString();
			Box_GoodDistributionCurrentMayaFishIronmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaFishIronmine", 0).ToString();
			Box_GoodDistributionCurrentMayaFishSulfurmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaFishSulfurmine", 0).ToString();
			Box_GoodDistributionCurrentMayaFishStonemine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaFishStonemine", 0).ToString();
			Box_GoodDistributionCurrentMayaGrainMill.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaGrainMill", 40).ToString();
			Box_GoodDistributionCurrentMayaGrainAnimalranch.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaGrainAnimalranch", 40).ToString();
			Box_GoodDistributionCurrentMayaGrainDonkyfarm.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaGrainDonkyfarm", 20).ToString();
			// Maya water uses the same four-way 30/30/15/25 split as the Vikings, with the tequila
			// maker hut in fourth place.
			Box_GoodDistributionCurrentMayaWaterBakery.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaWaterBakery", 30).ToString();
			Box_GoodDistributionCurrentMayaWaterAnimalranch.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaWaterAnimalranch", 30).ToString();
			Box_GoodDistributionCurrentMayaWaterDonkyfarm.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaWaterDonkyfarm", 15).ToString();
			// The last Maya value. The Maya block has no log group.
			Box_GoodDistributionCurrentMayaWaterTequilamakerhut.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaWaterTequilamakerhut", 25).ToString();
			// Trojan block. Coal is spread over five buildings at 20 each, like the Maya block.
			Box_GoodDistributionCurrentTrojanCoalToolsmith.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanCoalToolsmith", 20).ToString();
			Box_GoodDistributionCurrentTrojanCoalWeapeonsmith.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanCoalWeapeonsmith", 20).ToString();
			Box_GoodDistributionCurrentTrojanCoalIronmelt.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanCoalIronmelt", 20).ToString();
			Box_GoodDistributionCurrentTrojanCoalGoldmelt.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanCoalGoldmelt", 20).ToString();
			Box_GoodDistributionCurrentTrojanCoalAmmomakerhut.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanCoalAmmomakerhut", 20).ToString();
			Box_GoodDistributionCurrentTrojanIronToolsmith.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanIronToolsmith", 30).ToString();
			Box_GoodDistributionCurrentTrojanIronWeapeonsmith.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanIronWeapeonsmith", 40).ToString();
			Box_GoodDistributionCurrentTrojanIronShipyard.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanIronShipyard", 15).ToString();
			Box_GoodDistributionCurrentTrojanIronVehiclehall.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanIronVehiclehall", 15).ToString();
			// Trojan bread, meat and fish again follow the Roman defaults.
			Box_GoodDistributionCurrentTrojanBreadCoalmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanBreadCoalmine", 80).ToString();
			Box_GoodDistributionCurrentTrojanBreadGoldmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanBreadGoldmine", 0).ToString();
			Box_GoodDistributionCurrentTrojanBreadIronmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanBreadIronmine", 0).ToString();
			Box_GoodDistributionCurrentTrojanBreadSulfurmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanBreadSulfurmine", 0).ToString();
			Box_GoodDistributionCurrentTrojanBreadStonemine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanBreadStonemine", 20).ToString();
			Box_GoodDistributionCurrentTrojanMeatCoalmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanMeatCoalmine", 0).ToString();
			Box_GoodDistributionCurrentTrojanMeatGoldmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanMeatGoldmine", 0).ToString();
			Box_GoodDistributionCurrentTrojanMeatIronmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanMeatIronmine", 50).ToString();
			Box_GoodDistributionCurrentTrojanMeatSulfurmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanMeatSulfurmine", 50).ToString();
			Box_GoodDistributionCurrentTrojanMeatStonemine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanMeatStonemine", 0).ToString();
			Box_GoodDistributionCurrentTrojanFishCoalmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanFishCoalmine", 0).ToString();
			Box_GoodDistributionCurrentTrojanFishGoldmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanFishGoldmine", 100).ToString();
			Box_GoodDistributionCurrentTrojanFishIronmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanFishIronmine", 0).ToString();
			Box_GoodDistributionCurrentTrojanFishSulfurmine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanFishSulfurmine", 0).ToString();
			Box_GoodDistributionCurrentTrojanFishStonemine.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanFishStonemine", 0).ToString();
			Box_GoodDistributionCurrentTrojanGrainMill.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanGrainMill", 40).ToString();
			Box_GoodDistributionCurrentTrojanGrainAnimalranch.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanGrainAnimalranch", 40).ToString();
			Box_GoodDistributionCurrentTrojanGrainDonkyfarm.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanGrainDonkyfarm", 20).ToString();
			// Trojan water has three consumers again and goes back to the 40/40/20 split.
			Box_GoodDistributionCurrentTrojanWaterBakery.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanWaterBakery", 40).ToString();
			Box_GoodDistributionCurrentTrojanWaterAnimalranch.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanWaterAnimalranch", 40).ToString();
			Box_GoodDistributionCurrentTrojanWaterDonkyfarm.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanWaterDonkyfarm", 20).ToString();
			// Trojan log split: sawmill 80 and ammo maker hut 20. The ammo maker hut appears in
			// both the coal and the log groups for this race.
			Box_GoodDistributionCurrentTrojanLogSawmill.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanLogSawmill", 80).ToString();
			// Last value read. No further step follows, so the boxes now mirror the registry or
			// the defaults for this profile and mode.
			Box_GoodDistributionCurrentTrojanLogAmmomakerhut.Text = RegistryGetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanLogAmmomakerhut", 20).ToString();
		}

		/// <summary>
		/// Writes the active-profile number and every box back as DWORD values, under names built
		/// from the current selected_profile and selected_mode. int.Parse turns each box into an
		/// int and throws on empty or non-numeric text or on a number outside int range;
		/// Button_Save_Click runs all_boxes_valid first so that cannot happen here. Values are
		/// written one by one. The first write under UserPresets creates that key if needed, and
		/// from then on load() reads stored values instead of falling back.
		/// </summary>
		private void save()
		{
			// .Value reads the nullable IsChecked and would throw if the checkbox were ever in the
			// null, indeterminate state. A ticked box makes the profile being saved the active
			// one.
			if (CheckBox_ActiveProfile.IsChecked.Value)
			{
				// Unticking clears nothing: active_profile keeps the number read by the last
				// load(), so the previous active profile is written back. Example: stored active
				// 2, editing profile 3 with the box ticked stores 3; with the box unticked, 2 is
				// stored again.
				active_profile = selected_profile;
			}

			// Written on every save, even when unchanged. active_profile is either the text of an
			// int from load() or selected_profile, so int.Parse gets a number in both cases.
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game", "UserPresetsActiveProfile", int.Parse(active_profile));

			// Recruit values are written in the same race and job order load() reads them, with
			// identical name strings, so a save followed by a load shows the same numbers.
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "RomanSettlerCarrier", int.Parse(Box_RecruitCurrentRomanSettlerCarrier.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "RomanSettlerDigger", int.Parse(Box_RecruitCurrentRomanSettlerDigger.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "RomanSettlerBuilder", int.Parse(Box_RecruitCurrentRomanSettlerBuilder.Text));
			// Geologist values are saved like any other. The mode-dependent default only matters
			// while no value is stored under this name.
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "RomanSettlerGeologist", int.Parse(Box_RecruitCurrentRomanSettlerGeologist.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "RomanSettlerPioneer", int.Parse(Box_RecruitCurrentRomanSettlerPioneer.Text));

			// Viking recruit values, same five jobs.
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "VikingSettlerCarrier", int.Parse(Box_RecruitCurrentVikingSettlerCarrier.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "VikingSettlerDigger", int.Parse(Box_RecruitCurrentVikingSettlerDigger.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "VikingSettlerBuilder", int.Parse(Box_RecruitCurrentVikingSettlerBuilder.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "VikingSettlerGeologist", int.Parse(Box_RecruitCurrentVikingSettlerGeologist.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "VikingSettlerPioneer", int.Parse(Box_RecruitCurrentVikingSettlerPioneer.Text));

			// Maya recruit values.
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "MayaSettlerCarrier", int.Parse(Box_RecruitCurrentMayaSettlerCarrier.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "MayaSettlerDigger", int.Parse(Box_RecruitCurrentMayaSettlerDigger.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "MayaSettlerBuilder", int.Parse(Box_RecruitCurrentMayaSettlerBuilder.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "MayaSettlerGeologist", int.Parse(Box_RecruitCurrentMayaSettlerGeologist.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "MayaSettlerPioneer", int.Parse(Box_RecruitCurrentMayaSettlerPioneer.Text));

			// Trojan recruit values, which end the recruit section of the write.
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "TrojanSettlerCarrier", int.Parse(Box_RecruitCurrentTrojanSettlerCarrier.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "TrojanSettlerDigger", int.Parse(Box_RecruitCurrentTrojanSettlerDigger.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "TrojanSettlerBuilder", int.Parse(Box_RecruitCurrentTrojanSettlerBuilder.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "TrojanSettlerGeologist", int.Parse(Box_RecruitCurrentTrojanSettlerGeologist.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "Recruit" + selected_mode + "TrojanSettlerPioneer", int.Parse(Box_RecruitCurrentTrojanSettlerPioneer.Text));


			// Good distribution writes. Each box goes back under the exact name load() reads it
			// from; keeping the two lists in step is what lets a value round-trip through the
			// registry.
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanCoalToolsmith", int.Parse(Box_GoodDistributionCurrentRomanCoalToolsmith.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanCoalWeapeonsmith", int.Parse(Box_GoodDistributionCurrentRomanCoalWeapeonsmith.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanCoalIronmelt", int.Parse(Box_GoodDistributionCurrentRomanCoalIronmelt.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanCoalGoldmelt", int.Parse(Box_GoodDistributionCurrentRomanCoalGoldmelt.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanIronToolsmith", int.Parse(Box_GoodDistributionCurrentRomanIronToolsmith.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanIronWeapeonsmith", int.Parse(Box_GoodDistributionCurrentRomanIronWeapeonsmith.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanIronShipyard", int.Parse(Box_GoodDistributionCurrentRomanIronShipyard.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanIronVehiclehall", int.Parse(Box_GoodDistributionCurrentRomanIronVehiclehall.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanBreadCoalmine", int.Parse(Box_GoodDistributionCurrentRomanBreadCoalmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanBreadGoldmine", int.Parse(Box_GoodDistributionCurrentRomanBreadGoldmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanBreadIronmine", int.Parse(Box_GoodDistributionCurrentRomanBreadIronmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanBreadSulfurmine", int.Parse(Box_GoodDistributionCurrentRomanBreadSulfurmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanBreadStonemine", int.Parse(Box_GoodDistributionCurrentRomanBreadStonemine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanMeatCoalmine", int.Parse(Box_GoodDistributionCurrentRomanMeatCoalmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanMeatGoldmine", int.Parse(Box_GoodDistributionCurrentRomanMeatGoldmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanMeatIronmine", int.Parse(Box_GoodDistributionCurrentRomanMeatIronmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanMeatSulfurmine", int.Parse(Box_GoodDistributionCurrentRomanMeatSulfurmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanMeatStonemine", int.Parse(Box_GoodDistributionCurrentRomanMeatStonemine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanFishCoalmine", int.Parse(Box_GoodDistributionCurrentRomanFishCoalmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanFishGoldmine", int.Parse(Box_GoodDistributionCurrentRomanFishGoldmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanFishIronmine", int.Parse(Box_GoodDistributionCurrentRomanFishIronmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanFishSulfurmine", int.Parse(Box_GoodDistributionCurrentRomanFishSulfurmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanCoalToolsmith", int.Parse(Box_GoodDistributionCurrentRomanCoalToolsmith.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanFishStonemine", int.Parse(Box_GoodDistributionCurrentRomanFishStonemine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanGrainMill", int.Parse(Box_GoodDistributionCurrentRomanGrainMill.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanGrainAnimalranch", int.Parse(Box_GoodDistributionCurrentRomanGrainAnimalranch.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanGrainDonkyfarm", int.Parse(Box_GoodDistributionCurrentRomanGrainDonkyfarm.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanWaterBakery", int.Parse(Box_GoodDistributionCurrentRomanWaterBakery.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanWaterAnimalranch", int.Parse(Box_GoodDistributionCurrentRomanWaterAnimalranch.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "RomanWaterDonkyfarm", int.Parse(Box_GoodDistributionCurrentRomanWaterDonkyfarm.Text));
			// The Viking goods start here, in the same coal, iron, bread, meat, fish, grain and
			// water order as in load().
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingCoalToolsmith", int.Parse(Box_GoodDistributionCurrentVikingCoalToolsmith.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingCoalWeapeonsmith", int.Parse(Box_GoodDistributionCurrentVikingCoalWeapeonsmith.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingCoalIronmelt", int.Parse(Box_GoodDistributionCurrentVikingCoalIronmelt.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingCoalGoldmelt", int.Parse(Box_GoodDistributionCurrentVikingCoalGoldmelt.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingIronToolsmith", int.Parse(Box_GoodDistributionCurrentVikingIronToolsmith.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingIronWeapeonsmith", int.Parse(Box_GoodDistributionCurrentVikingIronWeapeonsmith.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingIronShipyard", int.Parse(Box_GoodDistributionCurrentVikingIronShipyard.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingIronVehiclehall", int.Parse(Box_GoodDistributionCurrentVikingIronVehiclehall.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingBreadCoalmine", int.Parse(Box_GoodDistributionCurrentVikingBreadCoalmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingBreadGoldmine", int.Parse(Box_GoodDistributionCurrentVikingBreadGoldmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingBreadIronmine", int.Parse(Box_GoodDistributionCurrentVikingBreadIronmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingBreadSulfurmine", int.Parse(Box_GoodDistributionCurrentVikingBreadSulfurmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingBreadStonemine", int.Parse(Box_GoodDistributionCurrentVikingBreadStonemine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingMeatCoalmine", int.Parse(Box_GoodDistributionCurrentVikingMeatCoalmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingMeatGoldmine", int.Parse(Box_GoodDistributionCurrentVikingMeatGoldmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingMeatIronmine", int.Parse(Box_GoodDistributionCurrentVikingMeatIronmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingMeatSulfurmine", int.Parse(Box_GoodDistributionCurrentVikingMeatSulfurmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingMeatStonemine", int.Parse(Box_GoodDistributionCurrentVikingMeatStonemine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingFishCoalmine", int.Parse(Box_GoodDistributionCurrentVikingFishCoalmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingFishGoldmine", int.Parse(Box_GoodDistributionCurrentVikingFishGoldmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingFishIronmine", int.Parse(Box_GoodDistributionCurrentVikingFishIronmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingFishSulfurmine", int.Parse(Box_GoodDistributionCurrentVikingFishSulfurmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingCoalToolsmith", int.Parse(Box_GoodDistributionCurrentVikingCoalToolsmith.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingFishStonemine", int.Parse(Box_GoodDistributionCurrentVikingFishStonemine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingGrainMill", int.Parse(Box_GoodDistributionCurrentVikingGrainMill.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingGrainAnimalranch", int.Parse(Box_GoodDistributionCurrentVikingGrainAnimalranch.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingGrainDonkyfarm", int.Parse(Box_GoodDistributionCurrentVikingGrainDonkyfarm.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingWaterBakery", int.Parse(Box_GoodDistributionCurrentVikingWaterBakery.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingWaterAnimalranch", int.Parse(Box_GoodDistributionCurrentVikingWaterAnimalranch.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingWaterDonkyfarm", int.Parse(Box_GoodDistributionCurrentVikingWaterDonkyfarm.Text));
			// The mead maker hut value exists only in the Viking water group.
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingWaterMeadmakerhut", int.Parse(Box_GoodDistributionCurrentVikingWaterMeadmakerhut.Text));
			// Viking-only log group: sawmill, then charcoal maker.
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingLogSawmill", int.Parse(Box_GoodDistributionCurrentVikingLogSawmill.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "VikingLogCharcoalmaker", int.Parse(Box_GoodDistributionCurrentVikingLogCharcoalmaker.Text));
			// Maya coal is written in a different order from load(), with ironmelt and goldmelt
			// before weapeonsmith. This has no effect because each call targets its own value
			// name.
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaCoalToolsmith", int.Parse(Box_GoodDistributionCurrentMayaCoalToolsmith.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaCoalIronmelt", int.Parse(Box_GoodDistributionCurrentMayaCoalIronmelt.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaCoalGoldmelt", int.Parse(Box_GoodDistributionCurrentMayaCoalGoldmelt.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaCoalWeapeonsmith", int.Parse(Box_GoodDistributionCurrentMayaCoalWeapeonsmith.Text));
			// The Maya ammo maker hut coal share, the fifth coal consumer for this race.
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaCoalAmmomakerhut", int.Parse(Box_GoodDistributionCurrentMayaCoalAmmomakerhut.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaIronToolsmith", int.Parse(Box_GoodDistributionCurrentMayaIronToolsmith.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaIronWeapeonsmith", int.Parse(Box_GoodDistributionCurrentMayaIronWeapeonsmith.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaIronShipyard", int.Parse(Box_GoodDistributionCurrentMayaIronShipyard.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaIronVehiclehall", int.Parse(Box_GoodDistributionCurrentMayaIronVehiclehall.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaBreadCoalmine", int.Parse(Box_GoodDistributionCurrentMayaBreadCoalmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaBreadGoldmine", int.Parse(Box_GoodDistributionCurrentMayaBreadGoldmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaBreadIronmine", int.Parse(Box_GoodDistributionCurrentMayaBreadIronmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaBreadSulfurmine", int.Parse(Box_GoodDistributionCurrentMayaBreadSulfurmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaBreadStonemine", int.Parse(Box_GoodDistributionCurrentMayaBreadStonemine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaMeatCoalmine", int.Parse(Box_GoodDistributionCurrentMayaMeatCoalmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaMeatGoldmine", int.Parse(Box_GoodDistributionCurrentMayaMeatGoldmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaMeatIronmine", int.Parse(Box_GoodDistributionCurrentMayaMeatIronmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaMeatSulfurmine", int.Parse(Box_GoodDistributionCurrentMayaMeatSulfurmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaMeatStonemine", int.Parse(Box_GoodDistributionCurrentMayaMeatStonemine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaFishCoalmine", int.Parse(Box_GoodDistributionCurrentMayaFishCoalmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaFishGoldmine", int.Parse(Box_GoodDistributionCurrentMayaFishGoldmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaFishIronmine", int.Parse(Box_GoodDistributionCurrentMayaFishIronmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaFishSulfurmine", int.Parse(Box_GoodDistributionCurrentMayaFishSulfurmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaCoalToolsmith", int.Parse(Box_GoodDistributionCurrentMayaCoalToolsmith.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaFishStonemine", int.Parse(Box_GoodDistributionCurrentMayaFishStonemine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaGrainMill", int.Parse(Box_GoodDistributionCurrentMayaGrainMill.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaGrainAnimalranch", int.Parse(Box_GoodDistributionCurrentMayaGrainAnimalranch.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaGrainDonkyfarm", int.Parse(Box_GoodDistributionCurrentMayaGrainDonkyfarm.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaWaterBakery", int.Parse(Box_GoodDistributionCurrentMayaWaterBakery.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaWaterAnimalranch", int.Parse(Box_GoodDistributionCurrentMayaWaterAnimalranch.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaWaterDonkyfarm", int.Parse(Box_GoodDistributionCurrentMayaWaterDonkyfarm.Text));
			// Tequila maker hut water share, the last Maya value.
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "MayaWaterTequilamakerhut", int.Parse(Box_GoodDistributionCurrentMayaWaterTequilamakerhut.Text));
			// The Trojan goods start here. Coal again goes to five buildings, with the same
			// reordering as the Maya block.
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanCoalToolsmith", int.Parse(Box_GoodDistributionCurrentTrojanCoalToolsmith.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanCoalIronmelt", int.Parse(Box_GoodDistributionCurrentTrojanCoalIronmelt.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanCoalGoldmelt", int.Parse(Box_GoodDistributionCurrentTrojanCoalGoldmelt.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanCoalWeapeonsmith", int.Parse(Box_GoodDistributionCurrentTrojanCoalWeapeonsmith.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanCoalAmmomakerhut", int.Parse(Box_GoodDistributionCurrentTrojanCoalAmmomakerhut.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanIronToolsmith", int.Parse(Box_GoodDistributionCurrentTrojanIronToolsmith.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanIronWeapeonsmith", int.Parse(Box_GoodDistributionCurrentTrojanIronWeapeonsmith.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanIronShipyard", int.Parse(Box_GoodDistributionCurrentTrojanIronShipyard.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanIronVehiclehall", int.Parse(Box_GoodDistributionCurrentTrojanIronVehiclehall.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanBreadCoalmine", int.Parse(Box_GoodDistributionCurrentTrojanBreadCoalmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanBreadGoldmine", int.Parse(Box_GoodDistributionCurrentTrojanBreadGoldmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanBreadIronmine", int.Parse(Box_GoodDistributionCurrentTrojanBreadIronmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanBreadSulfurmine", int.Parse(Box_GoodDistributionCurrentTrojanBreadSulfurmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanBreadStonemine", int.Parse(Box_GoodDistributionCurrentTrojanBreadStonemine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanMeatCoalmine", int.Parse(Box_GoodDistributionCurrentTrojanMeatCoalmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanMeatGoldmine", int.Parse(Box_GoodDistributionCurrentTrojanMeatGoldmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanMeatIronmine", int.Parse(Box_GoodDistributionCurrentTrojanMeatIronmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanMeatSulfurmine", int.Parse(Box_GoodDistributionCurrentTrojanMeatSulfurmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanMeatStonemine", int.Parse(Box_GoodDistributionCurrentTrojanMeatStonemine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanFishCoalmine", int.Parse(Box_GoodDistributionCurrentTrojanFishCoalmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanFishGoldmine", int.Parse(Box_GoodDistributionCurrentTrojanFishGoldmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanFishIronmine", int.Parse(Box_GoodDistributionCurrentTrojanFishIronmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanFishSulfurmine", int.Parse(Box_GoodDistributionCurrentTrojanFishSulfurmine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanCoalToolsmith", int.Parse(Box_GoodDistributionCurrentTrojanCoalToolsmith.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanFishStonemine", int.Parse(Box_GoodDistributionCurrentTrojanFishStonemine.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanGrainMill", int.Parse(Box_GoodDistributionCurrentTrojanGrainMill.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanGrainAnimalranch", int.Parse(Box_GoodDistributionCurrentTrojanGrainAnimalranch.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanGrainDonkyfarm", int.Parse(Box_GoodDistributionCurrentTrojanGrainDonkyfarm.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanWaterBakery", int.Parse(Box_GoodDistributionCurrentTrojanWaterBakery.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanWaterAnimalranch", int.Parse(Box_GoodDistributionCurrentTrojanWaterAnimalranch.Text));
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanWaterDonkyfarm", int.Parse(Box_GoodDistributionCurrentTrojanWaterDonkyfarm.Text));
			// Trojan log group: sawmill first.
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanLogSawmill", int.Parse(Box_GoodDistributionCurrentTrojanLogSawmill.Text));
			// Last write. After it, every value load() reads for this profile and mode exists in
			// the registry.
			RegistrySetValueInt("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "Profile" + selected_profile + "GoodDistribution" + selected_mode + "TrojanLogAmmomakerhut", int.Parse(Box_GoodDistributionCurrentTrojanLogAmmomakerhut.Text));
		}

		/// <summary>
		/// Closing handler for the window.
		/// </summary>
		private void Window_Closing(object sender, CancelEventArgs e)
		{
			// Environment.Exit ends the whole process with exit code 0, not just this window, so
			// any other windows of the program close too and the close is never cancelled.
			System.Environment.Exit(0);
		}

		/// <summary>
		/// Reports whether the UserPresets key exists; RegistryGetValueInt calls it before every
		/// read.
		/// </summary>
		private static bool RegistrySubKeyExits()
		{
			// Registry.GetValue returns null when the key named by keyName does not exist, and
			// returns the given default 0 when the key exists but has no value named
			// "UserPresets". The result is therefore non-null whenever the key exists, whatever
			// values it holds.
			return Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Settlers United\\S4\\Game\\UserPresets", "UserPresets", 0) != null;
		}

		/// <summary>
		/// Reads one int value and returns defaultValue when the UserPresets key or the named value
		/// is missing.
		/// </summary>
		private static int RegistryGetValueInt(string keyName, string valueName, int defaultValue)
		{
			// The existence check always looks at the UserPresets key, even when keyName is the
			// Game key, so a missing UserPresets key makes every read return its default.
			if (!RegistrySubKeyExits())
			{
				return defaultValue;
			}

			// With the key present, GetValue returns the stored object, or defaultValue when no
			// value has that name. The cast unboxes to int, which is how DWORD values come back; a
			// value of another registry type, such as a string, makes the cast throw
			// InvalidCastException. The ! only silences the nullable warning.
			return (int)Microsoft.Win32.Registry.GetValue(keyName, valueName, defaultValue)!;
		}

		/// <summary>
		/// Stores Value under valueName as a 32-bit DWORD.
		/// </summary>
		private static void RegistrySetValueInt(string keyName, string valueName, int Value)
		{
			// Registry.SetValue creates keyName when it does not exist and replaces any existing
			// value with the same name.
			Microsoft.Win32.Registry.SetValue(keyName, valueName, Value, Microsoft.Win32.RegistryValueKind.DWord);
		}

		/// <summary>
		/// Shows the defaults for the current profile in the boxes without writing anything.
		/// </summary>
		private void Button_Reset_Click(object sender, RoutedEventArgs e)
		{
			// Keeps the real mode so it can be put back after the reload.
			var buffer_mode = selected_mode;
			// With mode "0", names become e.g. "Profile1Recruit0RomanSettlerCarrier". Unless
			// values exist under such names, load() fills every box with its default. "0" contains
			// none of HD, MG or LG, so geologists get 5 whatever the real mode is.
			selected_mode = "0";
			// This load also rereads the active profile and sets the checkbox again, since those
			// do not depend on the mode.
			load();
			// After restoring the mode, a following save writes these defaults under the real mode
			// and replaces the stored values. Until then the registry is unchanged.
			selected_mode = buffer_mode;
			// Title and text come from the resource strings. The message appears after the boxes
			// have already changed.
			MessageBox.Show(Properties.Resources.MSB_Reset_Text, Properties.Resources.MSB_Reset, MessageBoxButton.OK, MessageBoxImage.Warning);
		}

		/// <summary>
		/// Saves only when every value box holds a whole number, and reports the outcome either
		/// way.
		/// </summary>
		private void Button_Save_Click(object sender, RoutedEventArgs e)
		{
			// Validation comes first because save() int.Parses every box and would otherwise throw
			// partway through its writes. On failure the focus is already on the bad box.
			if (!all_boxes_valid(this))
			{
				MessageBox.Show(Properties.Resources.MSB_Error_Generic_Text, Properties.Resources.MSB_Save, MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}
			// Writes under the profile and mode currently selected, which in copy mode may differ
			// from where the shown values came from.
			save();
			// Success message, shown only after every write has returned.
			MessageBox.Show(Properties.Resources.MSB_Save_Text, Properties.Resources.MSB_Save, MessageBoxButton.OK, MessageBoxImage.Information);
		}

		/// <summary>
		/// Checks that every value box holds text that int.Parse accepts, and focuses the first one
		/// that does not.
		/// </summary>
		private bool all_boxes_valid(DependencyObject parent)
		{
			// Walks the logical tree depth-first from parent. LogicalTreeHelper.GetChildren can
			// yield strings and other non-element objects, so each child is type-tested before
			// use.
			foreach (object child in LogicalTreeHelper.GetChildren(parent))
			{
				// Only text boxes whose name starts with "Box_" and contains "Current" are
				// checked. int.TryParse fails on "", on letters, and on numbers beyond int range
				// such as "3000000000", and any of these stops the save.
				if (child is TextBox box && box.Name.StartsWith("Box_") && box.Name.Contains("Current") && !int.TryParse(box.Text, out _))
				{
					// Focus goes to the first failing box in tree order so the user lands on the
					// value to fix; later bad boxes are not visited.
					box.Focus();
					return false;
				}
				// Recursion reaches every dependency object, including the text box just checked.
				// A failure below returns false at each level at once, with no further search.
				if (child is DependencyObject dependency_object && !all_boxes_valid(dependency_object))
				{
					return false;
				}
			}
			// Also true for a parent with no children, so an empty subtree counts as valid.
			return true;
		}

		/// <summary>
		/// Switches the edited profile to the chosen item and reloads the boxes unless copy mode is
		/// ticked.
		/// </summary>
		private void ComboBox_Profile_OnSelectionChanged(object sender, RoutedEventArgs e)
		{
			// The first call is skipped and only sets the flag, so selected_profile stays "1".
			if (!first_run_ComboBox_Profile_OnSelectionChanged)
			{
				first_run_ComboBox_Profile_OnSelectionChanged = true;
				return;
			}

			// ComboBoxItem.ToString gives "System.Windows.Controls.ComboBoxItem: " followed by the
			// item content, so removing that prefix leaves the content, e.g. "2". This only yields
			// a profile number when sender is the item itself and its content is the bare number.
			selected_profile = sender.ToString()?.Replace("System.Windows.Controls.ComboBoxItem: ", "")!;
			// In copy mode the boxes keep the previous profile's values while selected_profile
			// already names the new one, so the next save writes them there. Example: select
			// profile 1, tick copy mode, select profile 3, save, and profile 3 now holds profile
			// 1's values. The active checkbox also stays as it was.
			if (!(CheckBox_CopyMode.IsChecked == true))
			{
				load();
			}
		}

		/// <summary>
		/// Switches the edited mode and reloads unless copy mode is ticked. The mode also drives
		/// the geologist default.
		/// </summary>
		private void ComboBox_Mode_OnSelectionChanged(object sender, RoutedEventArgs e)
		{
			// The first call is skipped, leaving selected_mode at "HG-RND".
			if (!first_run_ComboBox_Mode_OnSelectionChanged)
			{
				first_run_ComboBox_Mode_OnSelectionChanged = true;
				return;
			}

			// The mode text is taken from the item content the same way as the profile, so a mode
			// item's content must be exactly the text used in the value names.
			selected_mode = sender.ToString()?.Replace("System.Windows.Controls.ComboBoxItem: ", "")!;
			// Copy mode works across modes too. Because load() does not run, the geologist boxes
			// keep their shown numbers instead of the new mode's default.
			if (!(CheckBox_CopyMode.IsChecked == true))
			{
				load();
			}
		}

		/// <summary>
		/// Text-input filter for the value boxes. Each typed chunk is either accepted whole or
		/// dropped.
		/// </summary>
		private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
		{
			// Matches any run of one or more characters outside 0–9.
			Regex regex = new("[^0-9]+");
			// Handled = true drops the typed text, so input containing any non-digit, '-'
			// included, never reaches the box, while digits pass through. Out-of-range numbers and
			// empty boxes are still left for all_boxes_valid to catch.
			e.Handled = regex.IsMatch(e.Text);
		}

		/// <summary>
		/// Picks the geologist recruit default from the mode text. load() calls it once per race.
		/// </summary>
		private int on_game_mode_geologist()
		{
			// Contains here is an ordinal, case-sensitive substring test, and the branches are
			// tried in order. A mode holding both "HD" and "LG" therefore gets 5, and lower-case
			// "hd" matches nothing and falls through.
			if (selected_mode.Contains("HD"))
			{
				return 5;
			} else if (selected_mode.Contains("MG"))
			{
				return 3;
			} else if (selected_mode.Contains("LG"))
			{
				return 2;
			}

			// Any other mode, including the starting "HG-RND" and the reset mode "0", gets 5, the
			// same as HD.
			return 5;
		}
	}
}
