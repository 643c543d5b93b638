/*
 * Runs the garage screen. It spawns a row of tank models from account data, marks each one owned,
 * purchasable or locked, orders them, and shows the selected tank's stats, upgrade plan and skins.
 * In multiplayer, Update calls Init once Server.handlingRoutines is false. Init loads the
 * catalogue, owned tanks and increments, fills the price tables, then spawns and sorts the models,
 * and SelectTank sets selected, selectedTank and selectedIncrement before redrawing the stats. The
 * upgrade panel copies saved levels into startUpgrades, UpgradeTank moves them while summing
 * currentCost, and Checkout submits them, after which Update rebuilds everything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class TankManager : MonoBehaviour
{
	/// <summary>
	/// Action buttons shown or hidden by Init, SelectTank and UpdateSelectedTank, depending on the
	/// game mode and on the selected tank's Buy and Locked flags.
	/// </summary>
	public GameObject upgradeButton;

	public GameObject selectButton;

	public GameObject unlockButton;

	public GameObject customizationButton;

	public GameObject shopButton;

	public UILabel goldLabel;

	public UILabel diamondLabel;

	public UILabel tankDescLabel;

	/// <summary>
	/// Preview sliders on the tank overview. DisplayStats fills them, and they are separate from
	/// the upgrade panel sliders below.
	/// </summary>
	public UISlider damagePrevSlider;

	public UISlider armourPrevSlider;

	public UISlider reloadPrevSlider;

	public UISlider speedPrevSlider;

	public UISlider mobilityPrevSlider;

	public UILabel tankPurchaseLabel;

	public UILabel tankNameLabel;

	public UILabel tankUpgradeCountLabel;

	public UILabel fireDmgLabel;

	public UILabel speedLabel;

	public UILabel armourLabel;

	public UILabel reloadLabel;

	public UILabel mobilityLabel;

	public UILabel fireUpgradeLabel;

	public UILabel speedUpgradeLabel;

	public UILabel armourUpgradeLabel;

	public UILabel reloadUpgradeLabel;

	public UILabel mobilityUpgradeLabel;

	/// <summary>
	/// Each stat has a pair of sliders. The base slider moves only when an Update* method gets
	/// checkout true. The upgrade slider shows the planned value plus one more step, or equals the
	/// base slider when nothing extra is planned.
	/// </summary>
	public UISlider fireSlider;

	public UISlider fireUpgradeSlider;

	public UISlider speedSlider;

	public UISlider speedUpgradeSlider;

	public UISlider armourSlider;

	public UISlider armourUpgradeSlider;

	public UISlider reloadSlider;

	public UISlider reloadUpgradeSlider;

	public UISlider mobilitySlider;

	public UISlider mobilityUpgradeSlider;

	/// <summary>
	/// Shows currentCost. Every path that changes or resets currentCost writes this label right
	/// after.
	/// </summary>
	public UILabel completeCostLabel;

	/// <summary>
	/// Filled by BuySelectedSkin from the skin list entry at skinID, and sent to the backend as the
	/// skin to buy.
	/// </summary>
	public string selectedSkinName = string.Empty;

	public MessageFade warningMessage;

	public UILabel SkinCostLabel;

	public UILabel SkinNameLabel;

	public GameObject skinContainer;

	public GameObject applyButton;

	/// <summary>
	/// Denominators that turn raw stats into 0..1 slider fills. maxFireRate is used as a numerator
	/// instead, because a shorter reload is better.
	/// </summary>
	private float maxArmor = 99.5f;

	private float maxFireDamage = 37.8f;

	private float maxFireRate = 2.05f;

	private float maxFireSpeed = 1500f;

	private float maxMaxSpeed = 64.2f;

	private float maxPower = 1000f;

	private float maxWeight = 150f;

	private float maxMobility = 20.98f;

	/// <summary>
	/// True when the saved level of a stat is already 5. Set by ShowTankUpgradeInfo, and by
	/// UpdateTankUpgradeInfo when checkOutStartValues is true. At planned level 5 these flags
	/// decide whether the minus button stays usable.
	/// </summary>
	private bool armorMaxLevel;

	private bool dmgMaxLevel;

	private bool frMaxLevel;

	private bool speedMaxLevel;

	private bool mobMaxLevel;

	/// <summary>
	/// Running total of every planned upgrade step across all five stats. ShowTankUpgradeInfo,
	/// UpdateTankUpgradeInfo, Cancel and a successful Checkout reset it to 0, and each plus-button
	/// affordability check adds the next price to it.
	/// </summary>
	public int currentCost;

	/// <summary>
	/// Plus and minus buttons of the upgrade panel. ShowTankUpgradeInfo disables them all, and then
	/// the Update* methods and CheckUpgradePrices set each one again.
	/// </summary>
	public UIButton dmgPlusButton;

	public UIButton dmgMinButton;

	public UIButton armPlusButton;

	public UIButton armMinButton;

	public UIButton firePlusButton;

	public UIButton fireMinButton;

	public UIButton speedPlusButton;

	public UIButton speedMinButton;

	public UIButton mobPlusButton;

	public UIButton mobMinButton;

	/// <summary>
	/// The player's owned copy of the selected tank when one exists, otherwise the catalogue entry
	/// (see FindUserTank). Its saved upgrade levels are the floor that minus presses cannot go
	/// below.
	/// </summary>
	private Tank selectedTank;

	/// <summary>
	/// TankInfo component on the model at slider index lastSelected. Its Tank gives the base stats
	/// that planned levels are added to.
	/// </summary>
	private TankInfo selected;

	/// <summary>
	/// Stat increments for the selected tank's class. SelectTank matches them by ClassType against
	/// each entry's GetType() result, and the Update* and DisplayStats methods multiply them by the
	/// upgrade level.
	/// </summary>
	private UpgradeIncrements selectedIncrement;

	/// <summary>
	/// For ShowTankCustomization, SetSkinInfo and ChangeSkin this is the skin number from the name.
	/// BuySelectedSkin uses it as a list index, and ApplyCustomization as an index into
	/// Account.Instance.skins.
	/// </summary>
	public int skinID;

	public int maxID;

	/// <summary>
	/// Upgrade levels being planned, in the order damage, armour, fire rate, speed, mobility. They
	/// start at the tank's current levels and change with the +/- buttons until Checkout or Cancel.
	/// </summary>
	private int[] startUpgrades = new int[5];

	private int[] curUpCosts = new int[5];

	/// <summary>
	/// Resource names spawned by InitializeSingleplayerList, in slot order. tankTransforms needs at
	/// least this many entries.
	/// </summary>
	public List<string> singleplayerTanks = new List<string>();

	/// <summary>
	/// Slot placeholders. Model j spawns at transform j, and the placeholder is then hidden.
	/// SortTanks later moves the model in sorted position n to slot n's localPosition.
	/// </summary>
	public List<Transform> tankTransforms;

	/// <summary>
	/// Catalogue of every tank from Account. After SortTanks it is in the same order as tankInfos,
	/// so index i in one list refers to the same tank in the other.
	/// </summary>
	private List<Tank> allTanks = new List<Tank>();

	/// <summary>
	/// Tanks the player owns, with their saved upgrade levels and skins. FindUserTank and SortTanks
	/// match entries by name, and InitializeMultiplayerList matches them by ID.
	/// </summary>
	private List<Tank> userTanks = new List<Tank>();

	/// <summary>
	/// TankInfo components on the spawned models, in slider order. Slider indexes such as
	/// lastSelected and snapToID point into this list.
	/// </summary>
	private List<TankInfo> tankInfos = new List<TankInfo>();

	private List<UpgradeIncrements> increments = new List<UpgradeIncrements>();

	private PanelManager panelManager;

	public TankSlider tankSlider;

	public TankTurntable turnTable;

	/// <summary>
	/// Index into tankInfos of the current selection. SelectTank writes it, and Init and BuyTank
	/// look it up again by name after sorting.
	/// </summary>
	private int lastSelected;

	public int counter;

	public Camera UICamera;

	public Camera TankCamera;

	public TankPanel tankPanel;

	public GameObject track;

	private bool firstLoad = true;

	public List<UIButton> skinButtons = new List<UIButton>();

	public UIButton defaultSkinButton;

	public ResizableGrid skinGrid;

	public GameObject lockedTankLayout;

	/// <summary>
	/// Deferred-work flags read by Update. When one is set and Server.handlingRoutines is false,
	/// Update calls Init again.
	/// </summary>
	private bool updateAfterTankPurchase;

	private bool updateAfterUpgradeCheckout;

	/// <summary>
	/// Makes the next Update return at once, skipping one frame of connection and deferred-init
	/// checks. It clears itself.
	/// </summary>
	private bool ignoreNextUpdate;

	/// <summary>
	/// When true and Account has no selected tank name, Init snaps the slider to slot 0 and clears
	/// this flag, so the snap happens once.
	/// </summary>
	public bool repositionTanks = true;

	/// <summary>
	/// Slot index that SortTanks recorded for the current selection, or 0 when nothing was
	/// selected. After a purchase, Init moves the slider here.
	/// </summary>
	public int snapToID = -1;

	public int SnapToPositionID;

	public UndoManager undoManager;

	/// <summary>
	/// Assigned only inside Init after its guards pass, not in Awake. Instance therefore returns
	/// null until the first successful Init.
	/// </summary>
	private static TankManager instance = null;

	/// <summary>
	/// Multiplayer Init returns immediately while this is false. Update sets it to true before
	/// calling Init for the first time, so that first call gets past the guard.
	/// </summary>
	public bool initialized;

	/// <summary>
	/// Fifteen slots, one per tank ID, indexed by ID - 1. SetCostValues must run before any Update*
	/// call reads them.
	/// </summary>
	private TankManager.UpgradeCost[] costInfos = new TankManager.UpgradeCost[15];

	/// <summary>
	/// Used by the BuyTank server callback to reach this manager after the asynchronous call
	/// returns.
	/// </summary>
	public static TankManager Instance
	{
		get
		{
			return TankManager.instance;
		}
	}

	/// <summary>
	/// The track object is hidden together with the garage. The null check covers disabling after
	/// track has been destroyed or left unassigned.
	/// </summary>
	public void OnDisable()
	{
		if (this.track != null)
		{
			this.track.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the track again on re-enable. Unlike OnDisable this does not check for null, so track
	/// must be assigned.
	/// </summary>
	public void OnEnable()
	{
		this.track.SetActive(true);
		this.counter = 0;
	}

	private void Awake()
	{
	}

	public void Start()
	{
		this.track.SetActive(true);
		this.counter = 0;
	}

	/// <summary>
	/// Asks Account to fetch the owned tanks again. Checkout calls this, and Update's deferred Init
	/// then reads the refreshed list through GetUserTanksInfo.
	/// </summary>
	public void LoadUserTanks()
	{
		Account.Instance.GetUserTanks();
	}

	/// <summary>
	/// Rebuilds the garage. Multiplayer requires an earlier initialization and an internet
	/// connection, while single-player always proceeds. Update calls this again after purchases and
	/// checkouts once server routines finish.
	/// </summary>
	public void Init(bool ignoreUserTanks = false)
	{
		if (!Account.Instance.GetSinglePlayer() && !this.initialized)
		{
			return;
		}
		if (!Account.Instance.GetSinglePlayer() && !PanelManager.CheckForInternetConnection(true))
		{
			return;
		}
		// The singleton is published here, after both guards, so Instance is only set for a
		// manager that has really initialized.
		TankManager.instance = this;
		this.panelManager = Account.Instance.panelManager;
		// When the reward panel is open, a loading icon is shown and the panel manager's updates
		// are paused. Both are cleared at the end of Init without a null check, so panelManager
		// must be set by then.
		if (this.panelManager != null && this.panelManager.rewardPanel.activeSelf)
		{
			this.panelManager.SetLoadingIcon(true, string.Empty);
			this.panelManager.ignoreUpdate = true;
		}
		// In the MainMenu scene a missing slider reference is filled from a TankSlider on this
		// same GameObject.
		if (Application.loadedLevelName == "MainMenu" && this.tankSlider == null)
		{
			this.tankSlider = base.GetComponent<TankSlider>();
		}
		if (!Account.Instance.GetSinglePlayer())
		{
			this.upgradeButton.SetActive(true);
			this.selectButton.SetActive(true);
			this.customizationButton.SetActive(true);
			this.shopButton.SetActive(true);
		}
		else
		{
			this.upgradeButton.SetActive(false);
			this.selectButton.SetActive(false);
			this.customizationButton.SetActive(false);
			this.shopButton.SetActive(false);
		}
		// The load order matters. InitializeMultiplayerList needs userTanks to set lock flags and
		// upgrade counts, and SortTanks needs those flags. When ignoreUserTanks is true, the
		// previously held userTanks list is kept.
		if (!Account.Instance.GetSinglePlayer())
		{
			Account.Instance.GetMoney();
			this.allTanks = Account.Instance.GetTankInfo();
			if (!ignoreUserTanks)
			{
				this.userTanks = Account.Instance.GetUserTanksInfo();
			}
			this.increments = Account.Instance.GetTankUpgradeIncrements();
			this.SetCostValues();
			this.InitializeMultiplayerList();
			// An empty selection defaults to MKVI before the lists are sorted, so lastSelected can
			// be found.
			if (Account.Instance.selectedTank == string.Empty)
			{
				Account.Instance.selectedTank = "MKVI";
			}
			this.SortTanks();
			if (Account.Instance.selectedTank != string.Empty)
			{
				// If several entries share the name, the last one wins. If none matches,
				// lastSelected keeps its earlier value.
				for (int i = 0; i < this.tankInfos.Count; i++)
				{
					if (this.tankInfos[i].Tank.TankName == Account.Instance.selectedTank)
					{
						this.lastSelected = i;
					}
				}
			}
			// After a tank purchase, jump the slider to the position SortTanks recorded for the
			// bought tank. Otherwise restore the last selected index.
			if (this.updateAfterTankPurchase && this.snapToID != -1)
			{
				this.tankSlider.select = this.snapToID;
				this.tankSlider.SetPosition(this.snapToID);
			}
			else
			{
				this.tankSlider.select = this.lastSelected;
				this.SelectTank(this.lastSelected);
				this.tankSlider.SetPosition(this.lastSelected);
			}
			// Passing true for both arguments moves the base sliders to the saved values and
			// recomputes which stats are already fully bought.
			this.UpdateTankUpgradeInfo(true, true);
		}
		else
		{
			// Single-player always starts on T-70 at slot 0, and clears repositionTanks so the
			// later snap block does not run.
			this.InitializeSingleplayerList();
			Account.Instance.selectedTank = "T-70";
			this.tankSlider.select = 0;
			this.tankSlider.SetPosition(0);
			this.repositionTanks = false;
			this.SelectTank(0);
		}
		if (this.repositionTanks && Account.Instance.selectedTank == string.Empty)
		{
			this.tankSlider.select = 0;
			this.tankSlider.SetPosition(0);
			this.repositionTanks = false;
		}
		this.panelManager.SetLoadingIcon(false, string.Empty);
		this.panelManager.ignoreUpdate = false;
		this.initialized = true;
		// Runs again at the end so the buttons and stats match the final slider position in both
		// modes.
		this.SelectTank(this.lastSelected);
	}

	/// <summary>
	/// Multiplayer only. Without a connection the player returns to login. Deferred Init calls wait
	/// until Server.handlingRoutines is false, so they do not read data that is still loading.
	/// </summary>
	public void Update()
	{
		if (!Account.Instance.GetSinglePlayer())
		{
			if (this.ignoreNextUpdate)
			{
				this.ignoreNextUpdate = false;
				return;
			}
			if (!PanelManager.CheckForInternetConnection(true))
			{
				Account.Instance.panelManager.ReturnToLoginPanel();
				return;
			}
			// initialized is set before Init runs, because Init's own guard returns early while it
			// is false. Without this order the first initialization would never complete.
			if (!this.initialized && !Server.handlingRoutines)
			{
				this.initialized = true;
				this.Init(false);
				return;
			}
			// The flag is cleared only after Init, because Init reads updateAfterTankPurchase to
			// decide whether to snap the slider to snapToID.
			if (this.updateAfterTankPurchase && !Server.handlingRoutines)
			{
				this.Init(false);
				this.updateAfterTankPurchase = false;
			}
			// Init already refreshes the upgrade panel, and this second call redraws it against
			// the data reloaded after checkout.
			if (this.updateAfterUpgradeCheckout && !Server.handlingRoutines)
			{
				this.Init(false);
				this.UpdateTankUpgradeInfo(true, true);
				this.updateAfterUpgradeCheckout = false;
			}
		}
	}

	/// <summary>
	/// Returns the player's owned copy, which holds upgrades and skins. If the tank is not owned,
	/// returns the catalogue entry itself.
	/// </summary>
	public Tank FindUserTank(Tank selectedTankInfo)
	{
		// Matches by name, and the first owned entry with that name is returned.
		for (int i = 0; i < this.userTanks.Count; i++)
		{
			if (selectedTankInfo.TankName == this.userTanks[i].TankName)
			{
				return this.userTanks[i];
			}
		}
		return selectedTankInfo;
	}

	/// <summary>
	/// Fills one five-step price table per tank ID. Index is ID - 1, so IDs 1..15 are covered and
	/// any other ID throws when an upgrade price is looked up. Example: tank ID 3 at damage level 2
	/// costs costInfos[2].Cost(2) = 91.
	/// </summary>
	private void SetCostValues()
	{
		// Table for tank ID 1. Every table rises with the level, so each later step of a stat
		// costs more. Taking one stat of ID 1 from 0 to 5 costs 38 + 44 + 51 + 61 + 74 = 268.
		this.costInfos[0] = new TankManager.UpgradeCost(new int[]
		{
			38,
			44,
			51,
			61,
			74
		});
		this.costInfos[1] = new TankManager.UpgradeCost(new int[]
		{
			58,
			64,
			73,
			84,
			100
		});
		this.costInfos[2] = new TankManager.UpgradeCost(new int[]
		{
			73,
			80,
			91,
			107,
			131
		});
		this.costInfos[3] = new TankManager.UpgradeCost(new int[]
		{
			92,
			108,
			124,
			147,
			171
		});
		this.costInfos[4] = new TankManager.UpgradeCost(new int[]
		{
			121,
			133,
			149,
			174,
			206
		});
		// From here the tables repeat in a shifted pattern. ID 6 has the same values as ID 2, ID 7
		// as ID 3, and so on, with the new top table at ID 10.
		this.costInfos[5] = new TankManager.UpgradeCost(new int[]
		{
			58,
			64,
			73,
			84,
			100
		});
		this.costInfos[6] = new TankManager.UpgradeCost(new int[]
		{
			73,
			80,
			91,
			107,
			131
		});
		this.costInfos[7] = new TankManager.UpgradeCost(new int[]
		{
			92,
			108,
			124,
			147,
			171
		});
		this.costInfos[8] = new TankManager.UpgradeCost(new int[]
		{
			121,
			133,
			149,
			174,
			206
		});
		this.costInfos[9] = new TankManager.UpgradeCost(new int[]
		{
			134,
			151,
			171,
			197,
			225
		});
		this.costInfos[10] = new TankManager.UpgradeCost(new int[]
		{
			73,
			80,
			91,
			107,
			131
		});
		this.costInfos[11] = new TankManager.UpgradeCost(new int[]
		{
			92,
			108,
			124,
			147,
			171
		});
		this.costInfos[12] = new TankManager.UpgradeCost(new int[]
		{
			121,
			133,
			149,
			174,
			206
		});
		this.costInfos[13] = new TankManager.UpgradeCost(new int[]
		{
			134,
			151,
			171,
			197,
			225
		});
		// ID 15 has the highest table. One stat from 0 to 5 costs 173 + 192 + 215 + 244 + 272 =
		// 1096, so all five stats maxed cost 5480.
		this.costInfos[14] = new TankManager.UpgradeCost(new int[]
		{
			173,
			192,
			215,
			244,
			272
		});
	}

	/// <summary>
	/// Preview sliders. Owned tanks include their bought upgrade levels, while tanks still for sale
	/// or in single-player show base stats. Each value is divided by the matching max* field to get
	/// a 0..1 fill.
	/// </summary>
	public void DisplayStats()
	{
		// Builds the description from the class with " Tank" removed, localized, followed by the
		// tier. For example, class "Medium Tank" at tier 2 gives Localization.Get("Medium") + " 2"
		// + " : " + name.
		string text = this.selectedTank.ClassType;
		text = text.Replace(" Tank", string.Empty);
		text = Localization.Get(text) + " ";
		text += this.selectedTank.Tier;
		// These two tank names differ in display form from their stored names, so they are mapped
		// to readable text here. ShowTankUpgradeInfo uses the same mapping.
		if (this.selectedTank.TankName == "M15_42")
		{
			this.tankDescLabel.text = text + " : M15/42";
		}
		else if (this.selectedTank.TankName == "M4_Sherman")
		{
			this.tankDescLabel.text = text + " : M4 Sherman";
		}
		else
		{
			this.tankDescLabel.text = text + " : " + this.selectedTank.TankName;
		}
		this.tankPurchaseLabel.text = string.Empty + this.selectedTank.Cost;
		// For owned tanks in multiplayer, the base stats come from the catalogue entry
		// (selected.Tank) and the levels from the owned copy (selectedTank). selectedIncrement
		// must be set on this path.
		if (!Account.Instance.GetSinglePlayer() && !this.selected.Buy)
		{
			this.damagePrevSlider.value = (this.selected.Tank.FireDamage + this.selectedTank.DamageUpgrade * this.selectedIncrement.GetDamage()) / this.maxFireDamage;
			this.armourPrevSlider.value = (this.selected.Tank.Armor + this.selectedTank.ArmorUpgrade * this.selectedIncrement.GetArmor()) / this.maxArmor;
			this.reloadPrevSlider.value = this.maxFireRate / (this.selected.Tank.FireRate - this.selectedTank.FireRateUpgrade * this.selectedIncrement.GetFireRate());
			this.speedPrevSlider.value = (this.selected.Tank.MaxSpeed + this.selectedTank.SpeedUpgrade * this.selectedIncrement.GetSpeed()) / this.maxMaxSpeed;
			float mobility = this.selected.Tank.Power / this.selected.Tank.Weight * 2f * this.selected.Tank.TankRotationSpeed;
			this.mobilityPrevSlider.value = (mobility + this.selectedTank.MobilityUpgrade * this.selectedIncrement.GetMobility()) / this.maxMobility;
		}
		else
		{
			this.damagePrevSlider.value = this.selected.Tank.FireDamage / this.maxFireDamage;
			this.armourPrevSlider.value = this.selected.Tank.Armor / this.maxArmor;
			this.reloadPrevSlider.value = this.maxFireRate / this.selected.Tank.FireRate;
			this.speedPrevSlider.value = this.selected.Tank.MaxSpeed / this.maxMaxSpeed;
			float mobility = this.selected.Tank.Power / this.selected.Tank.Weight * 2f * this.selected.Tank.TankRotationSpeed;
			this.mobilityPrevSlider.value = mobility / this.maxMobility;
		}
	}

	public void UpdateCash()
	{
		this.goldLabel.text = string.Empty + Account.Instance.GetPlayerMoney();
		this.diamondLabel.text = string.Empty + Account.Instance.GetPlayerDiamonds();
	}

	/// <summary>
	/// Redraws the damage row from the planned level. checkout is true after a reload, when the
	/// base slider also moves to show the committed value. The other Update* methods follow the
	/// same pattern for their own stat.
	/// </summary>
	public void UpdateDamage(bool checkout = false)
	{
		if (Account.Instance.singleplayer)
		{
			return;
		}
		// Planned value = base + planned level × class increment. Example: base 20, increment 1.5,
		// level 2 gives 23, and the fill is 23 / 37.8 ≈ 0.61.
		float damage = this.selected.Tank.FireDamage + this.startUpgrades[0] * this.selectedIncrement.GetDamage();
		if (checkout)
		{
			this.fireSlider.value = damage / this.maxFireDamage;
		}
		// At planned level 5, the minus button stays enabled only if level 5 is not already owned
		// (dmgMaxLevel is false).
		if (this.startUpgrades[0] == 5)
		{
			if (this.dmgMaxLevel)
			{
				this.dmgMinButton.isEnabled = false;
				this.dmgPlusButton.isEnabled = false;
				this.dmgMinButton.SetState(UIButtonColor.State.Disabled, true);
				this.dmgPlusButton.SetState(UIButtonColor.State.Disabled, true);
				this.fireUpgradeSlider.value = this.fireSlider.value;
			}
			else
			{
				this.dmgMinButton.isEnabled = true;
				this.dmgPlusButton.isEnabled = false;
				this.dmgMinButton.SetState(UIButtonColor.State.Normal, true);
				this.dmgPlusButton.SetState(UIButtonColor.State.Disabled, true);
				this.fireUpgradeSlider.value = (damage + this.selectedIncrement.GetDamage()) / this.maxFireDamage;
			}
			this.fireUpgradeLabel.text = Localization.Get("MaxLevel");
		}
		else if (this.selectedTank.DamageUpgrade != this.startUpgrades[0])
		{
			this.dmgMinButton.isEnabled = true;
			this.dmgPlusButton.isEnabled = true;
			this.dmgMinButton.SetState(UIButtonColor.State.Normal, true);
			this.dmgPlusButton.SetState(UIButtonColor.State.Normal, true);
			this.fireUpgradeSlider.value = (damage + this.selectedIncrement.GetDamage()) / this.maxFireDamage;
			// The label shows the price of the next step from the planned level. For ID 3 at level
			// 2 that is 91.
			this.fireUpgradeLabel.text = this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[0]).ToString();
		}
		else
		{
			this.dmgMinButton.isEnabled = false;
			this.dmgPlusButton.isEnabled = true;
			this.dmgMinButton.SetState(UIButtonColor.State.Disabled, true);
			this.dmgPlusButton.SetState(UIButtonColor.State.Normal, true);
			this.fireUpgradeSlider.value = this.fireSlider.value;
			this.fireUpgradeLabel.text = this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[0]).ToString();
		}
		// The plus button needs the whole planned total plus the next step to fit in the player's
		// money.
		if (this.startUpgrades[0] != 5)
		{
			// This overrides the plus state set above. Example: currentCost 80, ID 3, damage level
			// 2 gives 80 + 91 = 171, so plus is enabled only if the player has at least 171.
			int totalCost = this.currentCost + this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[0]);
			if (Account.Instance.GetPlayerMoney() >= totalCost)
			{
				this.dmgPlusButton.isEnabled = true;
				this.dmgPlusButton.SetState(UIButtonColor.State.Normal, true);
			}
			else
			{
				this.dmgPlusButton.isEnabled = false;
				this.dmgPlusButton.SetState(UIButtonColor.State.Disabled, true);
			}
		}
		// InvariantCulture keeps "." as the decimal separator whatever the device locale. For
		// example 23 shows as "23.00 / 37.80".
		this.fireDmgLabel.text = damage.ToString("F2", CultureInfo.InvariantCulture) + " / " + this.maxFireDamage.ToString("F2", CultureInfo.InvariantCulture);
	}

	public void UpdateArmour(bool checkout = false)
	{
		if (Account.Instance.singleplayer)
		{
			return;
		}
		// Same flow as UpdateDamage with startUpgrades index 1, armorMaxLevel, the armour buttons
		// and maxArmor.
		float armour = this.selected.Tank.Armor + this.startUpgrades[1] * this.selectedIncrement.GetArmor();
		if (checkout)
		{
			this.armourSlider.value = armour / this.maxArmor;
		}
		if (this.startUpgrades[1] == 5)
		{
			if (this.armorMaxLevel)
			{
				this.armMinButton.isEnabled = false;
				this.armPlusButton.isEnabled = false;
				this.armMinButton.SetState(UIButtonColor.State.Disabled, true);
				this.armPlusButton.SetState(UIButtonColor.State.Disabled, true);
				this.armourUpgradeSlider.value = this.armourSlider.value;
			}
			else
			{
				this.armMinButton.isEnabled = true;
				this.armPlusButton.isEnabled = false;
				this.armMinButton.SetState(UIButtonColor.State.Normal, true);
				this.armPlusButton.SetState(UIButtonColor.State.Disabled, true);
				this.armourUpgradeSlider.value = (armour + this.selectedIncrement.GetArmor()) / this.maxArmor;
			}
			this.armourUpgradeLabel.text = Localization.Get("MaxLevel");
		}
		else if (this.selectedTank.ArmorUpgrade != this.startUpgrades[1])
		{
			this.armMinButton.isEnabled = true;
			this.armPlusButton.isEnabled = true;
			this.armMinButton.SetState(UIButtonColor.State.Normal, true);
			this.armPlusButton.SetState(UIButtonColor.State.Normal, true);
			// The label again shows the price to go from the planned armour level to the next one.
			this.armourUpgradeLabel.text = this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[1]).ToString();
			this.armourUpgradeSlider.value = (armour + this.selectedIncrement.GetArmor()) / this.maxArmor;
		}
		else
		{
			this.armMinButton.isEnabled = false;
			this.armPlusButton.isEnabled = true;
			this.armMinButton.SetState(UIButtonColor.State.Disabled, true);
			this.armPlusButton.SetState(UIButtonColor.State.Normal, true);
			this.armourUpgradeLabel.text = this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[1]).ToString();
			this.armourUpgradeSlider.value = this.armourSlider.value;
		}
		if (this.startUpgrades[1] != 5)
		{
			// The affordability rule is the same as for damage: the planned total plus this next
			// step must fit in the player's money.
			int totalCost = this.currentCost + this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[1]);
			if (Account.Instance.GetPlayerMoney() >= totalCost)
			{
				this.armPlusButton.isEnabled = true;
				this.armPlusButton.SetState(UIButtonColor.State.Normal, true);
			}
			else
			{
				this.armPlusButton.isEnabled = false;
				this.armPlusButton.SetState(UIButtonColor.State.Disabled, true);
			}
		}
		// Armour, damage, speed and mobility labels show "value / max". The fire rate label shows
		// only the reload time.
		this.armourLabel.text = armour.ToString("F2", CultureInfo.InvariantCulture) + " / " + this.maxArmor.ToString("F2", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Fire rate is a reload time, so upgrades subtract from it and the slider shows maxFireRate /
	/// value. Lower is better. Example: a 4.1 reload gives 2.05 / 4.1 = 0.5. A reload of zero or
	/// less would divide by zero or give a negative value.
	/// </summary>
	public void UpdateFireRate(bool checkout = false)
	{
		if (Account.Instance.singleplayer)
		{
			return;
		}
		// Example: base reload 4.0, increment 0.2, planned level 3 gives 4.0 − 0.6 = 3.4, and the
		// fill is 2.05 / 3.4 ≈ 0.60.
		float reloadTime = this.selected.Tank.FireRate - this.startUpgrades[2] * this.selectedIncrement.GetFireRate();
		if (checkout)
		{
			this.reloadSlider.value = this.maxFireRate / reloadTime;
		}
		if (this.startUpgrades[2] == 5)
		{
			if (this.frMaxLevel)
			{
				this.fireMinButton.isEnabled = false;
				this.firePlusButton.isEnabled = false;
				this.fireMinButton.SetState(UIButtonColor.State.Disabled, true);
				this.firePlusButton.SetState(UIButtonColor.State.Disabled, true);
				this.reloadUpgradeSlider.value = this.reloadSlider.value;
			}
			else
			{
				this.fireMinButton.isEnabled = true;
				this.firePlusButton.isEnabled = false;
				this.fireMinButton.SetState(UIButtonColor.State.Normal, true);
				this.firePlusButton.SetState(UIButtonColor.State.Disabled, true);
				// The preview subtracts one more increment, because the next level shortens the
				// reload further.
				this.reloadUpgradeSlider.value = this.maxFireRate / (reloadTime - this.selectedIncrement.GetFireRate());
			}
			this.reloadUpgradeLabel.text = Localization.Get("MaxLevel");
		}
		else if (this.selectedTank.FireRateUpgrade != this.startUpgrades[2])
		{
			this.fireMinButton.isEnabled = true;
			this.firePlusButton.isEnabled = true;
			this.fireMinButton.SetState(UIButtonColor.State.Normal, true);
			this.firePlusButton.SetState(UIButtonColor.State.Normal, true);
			this.reloadUpgradeSlider.value = this.maxFireRate / (reloadTime - this.selectedIncrement.GetFireRate());
			this.reloadUpgradeLabel.text = this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[2]).ToString();
		}
		else
		{
			this.fireMinButton.isEnabled = false;
			this.firePlusButton.isEnabled = true;
			this.fireMinButton.SetState(UIButtonColor.State.Disabled, true);
			this.firePlusButton.SetState(UIButtonColor.State.Normal, true);
			this.reloadUpgradeSlider.value = this.reloadSlider.value;
			this.reloadUpgradeLabel.text = this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[2]).ToString();
		}
		if (this.startUpgrades[2] != 5)
		{
			int totalCost = this.currentCost + this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[2]);
			if (Account.Instance.GetPlayerMoney() >= totalCost)
			{
				this.firePlusButton.isEnabled = true;
				this.firePlusButton.SetState(UIButtonColor.State.Normal, true);
			}
			else
			{
				this.firePlusButton.isEnabled = false;
				this.firePlusButton.SetState(UIButtonColor.State.Disabled, true);
			}
		}
		// Shows only the reload time with two decimals, with no "/ max" part.
		this.reloadLabel.text = reloadTime.ToString("F2", CultureInfo.InvariantCulture);
	}

	public void UpdateSpeed(bool checkout = false)
	{
		if (Account.Instance.singleplayer)
		{
			return;
		}
		// Same flow as UpdateDamage with index 3, speedMaxLevel, the speed buttons and
		// maxMaxSpeed.
		float speed = this.selected.Tank.MaxSpeed + this.startUpgrades[3] * this.selectedIncrement.GetSpeed();
		if (checkout)
		{
			this.speedSlider.value = speed / this.maxMaxSpeed;
		}
		if (this.startUpgrades[3] == 5)
		{
			if (this.speedMaxLevel)
			{
				this.speedMinButton.isEnabled = false;
				this.speedPlusButton.isEnabled = false;
				this.speedMinButton.SetState(UIButtonColor.State.Disabled, true);
				this.speedPlusButton.SetState(UIButtonColor.State.Disabled, true);
				this.speedUpgradeSlider.value = this.speedSlider.value;
			}
			else
			{
				this.speedMinButton.isEnabled = true;
				this.speedPlusButton.isEnabled = false;
				this.speedMinButton.SetState(UIButtonColor.State.Normal, true);
				this.speedPlusButton.SetState(UIButtonColor.State.Disabled, true);
				this.speedUpgradeSlider.value = (speed + this.selectedIncrement.GetSpeed()) / this.maxMaxSpeed;
			}
			this.speedUpgradeLabel.text = Localization.Get("MaxLevel");
		}
		else if (this.selectedTank.SpeedUpgrade != this.startUpgrades[3])
		{
			this.speedMinButton.isEnabled = true;
			this.speedPlusButton.isEnabled = true;
			this.speedMinButton.SetState(UIButtonColor.State.Normal, true);
			this.speedPlusButton.SetState(UIButtonColor.State.Normal, true);
			this.speedUpgradeSlider.value = (speed + this.selectedIncrement.GetSpeed()) / this.maxMaxSpeed;
			this.speedUpgradeLabel.text = this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[3]).ToString();
		}
		else
		{
			this.speedMinButton.isEnabled = false;
			this.speedPlusButton.isEnabled = true;
			this.speedMinButton.SetState(UIButtonColor.State.Disabled, true);
			this.speedPlusButton.SetState(UIButtonColor.State.Normal, true);
			this.speedUpgradeSlider.value = this.speedSlider.value;
			this.speedUpgradeLabel.text = this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[3]).ToString();
		}
		if (this.startUpgrades[3] != 5)
		{
			// Speed uses the same price table as the other stats. All five stats of a tank share
			// one UpgradeCost, looked up by ID − 1.
			int totalCost = this.currentCost + this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[3]);
			if (Account.Instance.GetPlayerMoney() >= totalCost)
			{
				this.speedPlusButton.isEnabled = true;
				this.speedPlusButton.SetState(UIButtonColor.State.Normal, true);
			}
			else
			{
				this.speedPlusButton.isEnabled = false;
				this.speedPlusButton.SetState(UIButtonColor.State.Disabled, true);
			}
		}
		this.speedLabel.text = speed.ToString("F2", CultureInfo.InvariantCulture) + " / " + this.maxMaxSpeed.ToString("F2", CultureInfo.InvariantCulture);
	}

	public void UpdateMobility(bool checkout = false)
	{
		if (Account.Instance.singleplayer)
		{
			return;
		}
		// Mobility comes from a power-to-weight ratio: power / weight * 2 * rotation speed.
		// Example: 500 / 50 * 2 * 1 = 20, then each upgrade level adds the class increment on top.
		float mobility = this.selected.Tank.Power / this.selected.Tank.Weight * 2f * this.selected.Tank.TankRotationSpeed + this.startUpgrades[4] * this.selectedIncrement.GetMobility();
		if (checkout)
		{
			this.mobilitySlider.value = mobility / this.maxMobility;
		}
		// Level 5 handling matches the other stats. Minus stays usable only when the fifth
		// mobility level is planned and not yet owned.
		if (this.startUpgrades[4] == 5)
		{
			if (this.mobMaxLevel)
			{
				this.mobMinButton.isEnabled = false;
				this.mobPlusButton.isEnabled = false;
				this.mobMinButton.SetState(UIButtonColor.State.Disabled, true);
				this.mobPlusButton.SetState(UIButtonColor.State.Disabled, true);
				this.mobilityUpgradeSlider.value = this.mobilitySlider.value;
			}
			else
			{
				this.mobMinButton.isEnabled = true;
				this.mobPlusButton.isEnabled = false;
				this.mobMinButton.SetState(UIButtonColor.State.Normal, true);
				this.mobPlusButton.SetState(UIButtonColor.State.Disabled, true);
				// The preview adds one more increment on top of the planned mobility.
				this.mobilityUpgradeSlider.value = (mobility + this.selectedIncrement.GetMobility()) / this.maxMobility;
			}
			this.mobilityUpgradeLabel.text = Localization.Get("MaxLevel");
		}
		else if (this.selectedTank.MobilityUpgrade != this.startUpgrades[4])
		{
			this.mobMinButton.isEnabled = true;
			this.mobPlusButton.isEnabled = true;
			this.mobMinButton.SetState(UIButtonColor.State.Normal, true);
			this.mobPlusButton.SetState(UIButtonColor.State.Normal, true);
			this.mobilityUpgradeSlider.value = (mobility + this.selectedIncrement.GetMobility()) / this.maxMobility;
			this.mobilityUpgradeLabel.text = this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[4]).ToString();
		}
		else
		{
			this.mobMinButton.isEnabled = false;
			this.mobPlusButton.isEnabled = true;
			this.mobMinButton.SetState(UIButtonColor.State.Disabled, true);
			this.mobPlusButton.SetState(UIButtonColor.State.Normal, true);
			this.mobilityUpgradeSlider.value = this.mobilitySlider.value;
			this.mobilityUpgradeLabel.text = this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[4]).ToString();
		}
		if (this.startUpgrades[4] != 5)
		{
			int totalCost = this.currentCost + this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[4]);
			if (Account.Instance.GetPlayerMoney() >= totalCost)
			{
				this.mobPlusButton.isEnabled = true;
				this.mobPlusButton.SetState(UIButtonColor.State.Normal, true);
			}
			else
			{
				this.mobPlusButton.isEnabled = false;
				this.mobPlusButton.SetState(UIButtonColor.State.Disabled, true);
			}
		}
		// Shows planned mobility against maxMobility. For example, 20 shows as "20.00 / 20.98".
		this.mobilityLabel.text = mobility.ToString("F2", CultureInfo.InvariantCulture) + " / " + this.maxMobility.ToString("F2", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Opens the upgrade panel. It first disables all +/- buttons, then the Update* calls re-enable
	/// the ones that apply to the selected tank.
	/// </summary>
	public void ShowTankUpgradeInfo()
	{
		if (Account.Instance.singleplayer)
		{
			return;
		}
		this.armMinButton.SetState(UIButtonColor.State.Disabled, true);
		this.armMinButton.isEnabled = false;
		this.armPlusButton.SetState(UIButtonColor.State.Disabled, true);
		this.armPlusButton.isEnabled = false;
		this.dmgMinButton.SetState(UIButtonColor.State.Disabled, true);
		this.dmgMinButton.isEnabled = false;
		this.dmgPlusButton.SetState(UIButtonColor.State.Disabled, true);
		this.dmgPlusButton.isEnabled = false;
		this.fireMinButton.SetState(UIButtonColor.State.Disabled, true);
		this.fireMinButton.isEnabled = false;
		this.firePlusButton.SetState(UIButtonColor.State.Disabled, true);
		this.firePlusButton.isEnabled = false;
		this.speedMinButton.SetState(UIButtonColor.State.Disabled, true);
		this.speedMinButton.isEnabled = false;
		this.speedPlusButton.SetState(UIButtonColor.State.Disabled, true);
		this.speedPlusButton.isEnabled = false;
		this.mobMinButton.SetState(UIButtonColor.State.Disabled, true);
		this.mobMinButton.isEnabled = false;
		this.mobPlusButton.SetState(UIButtonColor.State.Disabled, true);
		this.mobPlusButton.isEnabled = false;
		// Refreshes the owned copy first, so the planned levels and max flags come from the latest
		// saved upgrades.
		this.selectedTank = this.FindUserTank(this.selected.Tank);
		this.startUpgrades[0] = this.selectedTank.DamageUpgrade;
		this.startUpgrades[1] = this.selectedTank.ArmorUpgrade;
		this.startUpgrades[2] = this.selectedTank.FireRateUpgrade;
		this.startUpgrades[3] = this.selectedTank.SpeedUpgrade;
		this.startUpgrades[4] = this.selectedTank.MobilityUpgrade;
		// A flag is true only when the saved level is already 5. The Update* methods then keep
		// both buttons disabled for that stat.
		if (this.selectedTank.DamageUpgrade == 5)
		{
			this.dmgMaxLevel = true;
		}
		else
		{
			this.dmgMaxLevel = false;
		}
		if (this.selectedTank.ArmorUpgrade == 5)
		{
			this.armorMaxLevel = true;
		}
		else
		{
			this.armorMaxLevel = false;
		}
		if (this.selectedTank.FireRateUpgrade == 5)
		{
			this.frMaxLevel = true;
		}
		else
		{
			this.frMaxLevel = false;
		}
		if (this.selectedTank.SpeedUpgrade == 5)
		{
			this.speedMaxLevel = true;
		}
		else
		{
			this.speedMaxLevel = false;
		}
		if (this.selectedTank.MobilityUpgrade == 5)
		{
			this.mobMaxLevel = true;
		}
		else
		{
			this.mobMaxLevel = false;
		}
		// If SelectTank already matched an increment it is reused here. The lookup runs only while
		// the field is still null.
		if (this.selectedIncrement == null)
		{
			for (int i = 0; i < this.increments.Count; i++)
			{
				if (this.selected.Tank.ClassType == this.increments[i].GetType())
				{
					this.selectedIncrement = this.increments[i];
					break;
				}
			}
		}
		// checkout is true so the base sliders jump to the saved values. Each call also re-enables
		// the buttons that apply.
		this.UpdateDamage(true);
		this.UpdateSpeed(true);
		this.UpdateArmour(true);
		this.UpdateFireRate(true);
		this.UpdateMobility(true);
		if (this.selectedTank.TankName == "M15_42")
		{
			this.tankNameLabel.text = "M15/42";
		}
		else if (this.selectedTank.TankName == "M4_Sherman")
		{
			this.tankNameLabel.text = "M4 Sherman";
		}
		else
		{
			this.tankNameLabel.text = this.selectedTank.TankName;
		}
		// The upgrade count is the sum of the five saved levels, out of 25 (five stats × five
		// levels).
		this.selected.upgradeCount = this.CalcUpgradeCount(this.FindUserTank(this.selected.Tank));
		this.tankUpgradeCountLabel.text = this.selected.upgradeCount + " / 25";
		// Opening the panel discards any earlier unfinished plan by resetting the running cost.
		this.currentCost = 0;
		this.completeCostLabel.text = this.currentCost.ToString();
		// The panel is opened only after every label and slider has been filled.
		this.panelManager.GetComponent<PanelManager>().OpenTankInfo();
	}

	/// <summary>
	/// Reloads the planned levels from the stored tank and resets the plan cost to zero.
	/// checkOutStartValues also refreshes which stats are already fully bought.
	/// </summary>
	public void UpdateTankUpgradeInfo(bool checkout = false, bool checkOutStartValues = false)
	{
		if (Account.Instance.singleplayer)
		{
			return;
		}
		// Planned levels go back to the saved ones, so any plan in progress is dropped.
		this.selectedTank = this.FindUserTank(this.selected.Tank);
		this.startUpgrades[0] = this.selectedTank.DamageUpgrade;
		this.startUpgrades[1] = this.selectedTank.ArmorUpgrade;
		this.startUpgrades[2] = this.selectedTank.FireRateUpgrade;
		this.startUpgrades[3] = this.selectedTank.SpeedUpgrade;
		this.startUpgrades[4] = this.selectedTank.MobilityUpgrade;
		if (checkOutStartValues)
		{
			if (this.selectedTank.DamageUpgrade == 5)
			{
				this.dmgMaxLevel = true;
			}
			else
			{
				this.dmgMaxLevel = false;
			}
			if (this.selectedTank.ArmorUpgrade == 5)
			{
				this.armorMaxLevel = true;
			}
			else
			{
				this.armorMaxLevel = false;
			}
			if (this.selectedTank.FireRateUpgrade == 5)
			{
				this.frMaxLevel = true;
			}
			else
			{
				this.frMaxLevel = false;
			}
			if (this.selectedTank.SpeedUpgrade == 5)
			{
				this.speedMaxLevel = true;
			}
			else
			{
				this.speedMaxLevel = false;
			}
			if (this.selectedTank.MobilityUpgrade == 5)
			{
				this.mobMaxLevel = true;
			}
			else
			{
				this.mobMaxLevel = false;
			}
		}
		// The increment lookup runs only once per selection. SelectTank assigns selectedIncrement
		// again, which keeps it current when the tank class changes.
		if (this.selectedIncrement == null)
		{
			for (int i = 0; i < this.increments.Count; i++)
			{
				if (this.selected.Tank.ClassType == this.increments[i].GetType())
				{
					this.selectedIncrement = this.increments[i];
					break;
				}
			}
		}
		this.UpdateDamage(checkout);
		this.UpdateSpeed(checkout);
		this.UpdateArmour(checkout);
		this.UpdateFireRate(checkout);
		this.UpdateMobility(checkout);
		// Shows the stored TankName directly, without the display-name mapping that
		// ShowTankUpgradeInfo uses.
		this.tankNameLabel.text = this.selectedTank.TankName;
		this.selected.upgradeCount = this.CalcUpgradeCount(this.FindUserTank(this.selected.Tank));
		this.tankUpgradeCountLabel.text = this.selected.upgradeCount.ToString() + " / 25";
		this.currentCost = 0;
		this.completeCostLabel.text = this.currentCost.ToString();
	}

	/// <summary>
	/// Rebuilds the skin buttons for the selected tank. A skin name ending in "t" sets the default
	/// button sprite. Any other name must be "Premium" followed by digits, or int.Parse throws.
	/// Only the last character of the name is used in the sprite name.
	/// </summary>
	public void ShowTankCustomization()
	{
		// Resets the skin view to id 0 and shows the tank on the turntable before the buttons are
		// rebuilt.
		this.SetSkinInfo(0);
		this.turnTable.Display(this.selectedTank.TankName);
		// Sets the slider selection to the tank's index in userTanks, taking the last match, and
		// then stops the slider.
		for (int i = 0; i < this.userTanks.Count; i++)
		{
			if (this.userTanks[i].TankName == this.selectedTank.TankName)
			{
				this.tankSlider.select = i;
			}
		}
		this.tankSlider.Stop();
		// Buttons from an earlier visit are destroyed and the list is cleared, so buttons never
		// pile up across calls.
		for (int j = 0; j < this.skinButtons.Count; j++)
		{
			NGUITools.Destroy(this.skinButtons[j].gameObject);
		}
		this.skinButtons.Clear();
		for (int k = 0; k < this.allTanks.Count; k++)
		{
			if (this.selected.Tank.TankName == this.allTanks[k].TankName)
			{
				for (int l = 0; l < this.allTanks[k].TankSkins.Count; l++)
				{
					string suffix = this.allTanks[k].TankSkins[l].skinName;
					// Only the last character of the skin name is kept. For example, "Premium3"
					// gives "3".
					suffix = suffix.Substring(suffix.Length - 1, 1);
					if (suffix == "t")
					{
						this.defaultSkinButton.normalSprite = this.selected.Tank.TankName + "_Basic";
					}
					else
					{
						// Computed here but not consulted when the button is built.
						bool flag = false;
						for (int m = 0; m < this.selectedTank.TankSkins.Count; m++)
						{
							if (this.allTanks[k].TankSkins[l].skinName == this.selectedTank.TankSkins[m].skinName)
							{
								flag = true;
								break;
							}
						}
						// Each premium skin gets a clone of the default button under the same
						// parent. Example: "Premium3" at position 2 gives sprite "<TankName>_P03",
						// object name "02Premium" and ID 3.
						GameObject skinButtonObject = UnityEngine.Object.Instantiate(this.defaultSkinButton.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
						UIButton skinButton = skinButtonObject.GetComponent<UIButton>();
						skinButton.transform.parent = this.defaultSkinButton.transform.parent;
						skinButton.transform.localScale = Vector3.one;
						skinButton.transform.rotation = Quaternion.identity;
						skinButton.normalSprite = this.selected.Tank.TankName + "_P0" + suffix;
						skinButton.GetComponentInChildren<UISprite>().spriteName = skinButton.normalSprite;
						skinButton.name = "0" + l + "Premium";
						// Removing "Premium" must leave only digits for int.Parse. This ID is what
						// ChangeSkin reads when the button is pressed.
						int skinId = int.Parse(this.allTanks[k].TankSkins[l].skinName.Replace("Premium", string.Empty));
						skinButton.GetComponent<SkinButtonAttr>().ID = skinId;
						this.skinButtons.Add(skinButton);
					}
				}
			}
		}
		// The grid is repositioned once after all buttons exist, so the clones are laid out
		// together.
		this.skinGrid.repositionNow = true;
		this.skinGrid.Reposition();
	}

	public void SetSelectedTankPurchased()
	{
		// Writes the lowercase buy and locked members of the selected TankInfo before the lists
		// are rebuilt in BuyTank's callback.
		this.selected.buy = false;
		this.selected.locked = false;
	}

	/// <summary>
	/// After the purchase the lists are rebuilt and the bought tank is found again by name, because
	/// sorting changes its index.
	/// </summary>
	public void BuyTank()
	{
		// This local check only gates the request. The server decides in its response, which
		// CheckError inspects.
		if (this.selectedTank.Cost <= Account.Instance.GetPlayerMoney())
		{
			// The callback runs after the server answers. It reaches the manager through
			// TankManager.Instance, so Init must have run before it.
			BackendConnection.BuyTankAsync(Account.Instance.sessionID, this.selected.Tank.TankName, delegate(string s)
			{
				if (!Account.Instance.CheckError(s))
				{
					Account.Instance.GetMoney();
					SoundManager.Instance.Play2DSound("Menu_ItemBought", 0.7f, 1f, false, false);
					TankManager.Instance.SetSelectedTankPurchased();
					Account.Instance.GetUserTanks();
					// The rebuild follows the same order as Init: catalogue, owned tanks,
					// increments, price tables, spawn, sort.
					TankManager.Instance.allTanks = Account.Instance.GetTankInfo();
					TankManager.Instance.userTanks = Account.Instance.GetUserTanksInfo();
					TankManager.Instance.increments = Account.Instance.GetTankUpgradeIncrements();
					TankManager.Instance.SetCostValues();
					TankManager.Instance.InitializeMultiplayerList();
					TankManager.Instance.SortTanks();
					// The bought tank moves from the purchasable group to the owned group when
					// sorted, so its new index is found by name.
					for (int i = 0; i < TankManager.Instance.tankInfos.Count; i++)
					{
						if (TankManager.Instance.selectedTank.TankName == TankManager.Instance.tankInfos[i].Tank.TankName)
						{
							TankManager.Instance.lastSelected = i;
						}
					}
					TankManager.Instance.SelectTank(this.lastSelected);
					TankManager.Instance.tankSlider.select = this.lastSelected;
					TankManager.Instance.tankSlider.SetPosition(this.lastSelected);
					TankManager.Instance.UpdateTankUpgradeInfo(true, true);
				}
				else
				{
					Account.Instance.CreateErrorPopUp(Localization.Get("Error2"), string.Empty, false);
				}
			});
		}
		else
		{
			Account.Instance.CreateErrorPopUp(Localization.Get("ErrorMoney2"), string.Empty, false);
		}
	}

	/// <summary>
	/// skinID is an index into the tank's skin list here, while SetSkinInfo matches it against the
	/// number in the skin name. Both lookups assume the two line up.
	/// </summary>
	public void BuySelectedSkin()
	{
		int num = 0;
		string name = this.selected.Tank.TankName;
		this.selectedSkinName = string.Empty;
		// If the tank name is missing from allTanks, the price stays 0 and the skin name stays as
		// set above. skinID must be a valid index into that tank's skin list.
		for (int i = 0; i < this.allTanks.Count; i++)
		{
			if (name == this.allTanks[i].TankName)
			{
				num = this.allTanks[i].TankSkins[this.skinID].hardCurrencyCost;
				this.selectedSkinName = this.allTanks[i].TankSkins[this.skinID].skinName;
			}
		}
		// Skins are paid in diamonds, not gold.
		if (Account.Instance.GetPlayerDiamonds() >= num)
		{
			BackendConnection.BuySkinAsync(Account.Instance.sessionID, this.selectedSkinName, this.selected.Tank.TankName, delegate(string s)
			{
				if (!Account.Instance.CheckError(s))
				{
					// Two analytics events record the purchase before the money and the owned tank
					// are refreshed.
					GA.API.Business.NewEvent("Buy Skin", this.selected.Tank.TankName + ": " + this.selectedSkinName, 1);
					Dictionary<string, string> dictionary = new Dictionary<string, string>();
					dictionary.Add("TankName", this.selected.Tank.TankName);
					dictionary.Add("SkinID", this.skinID.ToString());
					AnalyticsManager.LogEvent("Skin bought", dictionary);
					Account.Instance.GetMoney();
					// Reloads this tank's owned data so the new skin appears in its skin list.
					Account.Instance.GetUserTank(this.selected.Tank, true);
					SoundManager.Instance.Play2DSound("Menu_ItemBought", 1f, 1f, false, false);
					// After a purchase the price box is hidden and the apply button shown, so the
					// skin can be applied right away.
					this.applyButton.SetActive(true);
					this.skinContainer.SetActive(false);
				}
				else
				{
					Account.Instance.CreateErrorPopUp(Localization.Get("Error2"), string.Empty, false);
				}
			}, 1);
		}
		else
		{
			Account.Instance.CreateErrorPopUp(Localization.Get("ErrorDiamond1"), string.Empty, false);
		}
	}

	public void SelectTank(int index)
	{
		// index must be valid for tankInfos. The slider's index is used directly.
		this.selected = this.tankInfos[index];
		this.selectedTank = this.FindUserTank(this.selected.Tank);
		this.lastSelected = index;
		// Account's selected name is updated on every selection, and Init reads it back to restore
		// the position.
		Account.Instance.selectedTank = this.selectedTank.TankName;
		if (Account.Instance.GetSinglePlayer())
		{
			this.unlockButton.SetActive(false);
			this.upgradeButton.SetActive(false);
			this.selectButton.SetActive(true);
			this.customizationButton.SetActive(false);
			this.lockedTankLayout.SetActive(false);
		}
		else
		{
			// Purchasable tanks show only the unlock button, locked ones only the locked layout,
			// and owned ones the upgrade, select and customization buttons.
			if (this.selected.Buy)
			{
				this.unlockButton.SetActive(true);
				this.upgradeButton.SetActive(false);
				this.selectButton.SetActive(false);
				this.customizationButton.SetActive(false);
				this.lockedTankLayout.SetActive(false);
			}
			else if (!this.selected.Buy && this.selected.Locked)
			{
				this.unlockButton.SetActive(false);
				this.upgradeButton.SetActive(false);
				this.selectButton.SetActive(false);
				this.customizationButton.SetActive(false);
				this.lockedTankLayout.SetActive(true);
			}
			else
			{
				this.unlockButton.SetActive(false);
				this.upgradeButton.SetActive(true);
				this.selectButton.SetActive(true);
				this.customizationButton.SetActive(true);
				this.lockedTankLayout.SetActive(false);
			}
			// Picks the increments whose type matches the catalogue entry's class. The first match
			// is used.
			for (int i = 0; i < this.increments.Count; i++)
			{
				if (this.selected.Tank.ClassType == this.increments[i].GetType())
				{
					this.selectedIncrement = this.increments[i];
					break;
				}
			}
		}
		this.DisplayStats();
	}

	/// <summary>
	/// Like SelectTank, but keeps the current index and matches the increment by the owned copy's
	/// class. It is for refreshing after data changes.
	/// </summary>
	public void UpdateSelectedTank()
	{
		this.selectedTank = this.FindUserTank(this.selected.Tank);
		if (Account.Instance.GetSinglePlayer())
		{
			this.unlockButton.SetActive(false);
			this.upgradeButton.SetActive(false);
			this.selectButton.SetActive(true);
			this.customizationButton.SetActive(false);
			this.lockedTankLayout.SetActive(false);
		}
		else
		{
			if (this.selected.Buy)
			{
				this.unlockButton.SetActive(true);
				this.upgradeButton.SetActive(false);
				this.selectButton.SetActive(false);
				this.customizationButton.SetActive(false);
				this.lockedTankLayout.SetActive(false);
			}
			else if (!this.selected.Buy && this.selected.Locked)
			{
				this.unlockButton.SetActive(false);
				this.upgradeButton.SetActive(false);
				this.selectButton.SetActive(false);
				this.customizationButton.SetActive(false);
				this.lockedTankLayout.SetActive(true);
			}
			else
			{
				this.unlockButton.SetActive(false);
				this.upgradeButton.SetActive(true);
				this.selectButton.SetActive(true);
				this.customizationButton.SetActive(true);
				this.lockedTankLayout.SetActive(false);
			}
			for (int i = 0; i < this.increments.Count; i++)
			{
				if (this.selectedTank.ClassType == this.increments[i].GetType())
				{
					this.selectedIncrement = this.increments[i];
					break;
				}
			}
		}
		this.DisplayStats();
	}

	/// <summary>
	/// Spawns one model per catalogue tank, positioned at tankTransforms[j]. There must be at least
	/// as many transforms as tanks. Earlier models are destroyed first so repeated Init calls do
	/// not stack them.
	/// </summary>
	private void InitializeMultiplayerList()
	{
		// Destroys the models from an earlier call so that repeated Init calls do not leave
		// duplicates.
		if (this.tankInfos.Count != 0)
		{
			for (int i = 0; i < this.tankInfos.Count; i++)
			{
				UnityEngine.Object.Destroy(this.tankInfos[i].gameObject);
			}
			this.tankInfos.Clear();
		}
		for (int j = 0; j < this.allTanks.Count; j++)
		{
			// Each tank's prefab is loaded from Resources under its TankName.
			GameObject prefab = Resources.Load(this.allTanks[j].TankName) as GameObject;
			GameObject tankObject = UnityEngine.Object.Instantiate(prefab, this.tankTransforms[j].position, this.tankTransforms[j].rotation) as GameObject;
			tankObject.transform.parent = this.tankSlider.slider.transform;
			tankObject.transform.localScale = this.tankTransforms[j].localScale;
			tankObject.transform.position = this.tankTransforms[j].position;
			tankObject.AddComponent<TankInfo>();
			this.tankInfos.Add(tankObject.GetComponent<TankInfo>());
			Tank tank = this.allTanks[j];
			// The placeholder is hidden once the model stands in its place.
			this.tankTransforms[j].gameObject.SetActive(false);
			this.tankInfos[j].Tank = tank;
			tankObject.gameObject.name = tank.TankName;
			// The upgrade count is taken from the owned copy when there is one. The loop below
			// uses it to decide whether dependent tanks can be bought.
			this.tankInfos[j].UpgradeCount = this.CalcUpgradeCount(this.FindUserTank(tank));
		}
		for (int k = 0; k < this.tankInfos.Count; k++)
		{
			bool unlocked = false;
			TankInfo info = this.tankInfos[k];
			// Tier 1 light and medium tanks are always unlocked without a purchase.
			if (info.Tank.Tier == 1 && (info.Tank.ClassType.Equals("Light Tank") || info.Tank.ClassType.Equals("Medium Tank")))
			{
				unlocked = true;
				info.Locked = false;
				info.Buy = false;
				this.tankInfos[k] = info;
			}
			else
			{
				for (int l = 0; l < this.userTanks.Count; l++)
				{
					if (info.Tank.ID == this.userTanks[l].ID)
					{
						unlocked = true;
						info.Locked = false;
						info.Buy = false;
						this.tankInfos[k] = info;
						break;
					}
				}
			}
			// Example: tank 7 requires tank 4. If the owned tank 4 has 15 saved levels, tank 7
			// becomes purchasable and is greyed out. At 14 it stays locked and is blacked out.
			if (!unlocked)
			{
				for (int m = 0; m < this.tankInfos.Count; m++)
				{
					if (k != m)
					{
						TankInfo tankInfo = this.tankInfos[m];
						// An unowned tank whose required tank has 15 or more upgrade levels can be
						// bought and is shown greyscale. Otherwise it stays locked and is shown
						// black. A tank with no matching required tank keeps its default flags.
						if (info.Tank.RequiredTank == tankInfo.Tank.ID)
						{
							if (tankInfo.UpgradeCount >= 15)
							{
								info.Locked = true;
								info.Buy = true;
								this.tankInfos[k] = info;
								this.SetTankMaterialsToGreyscale(info.gameObject);
								break;
							}
							else
							{
								info.Locked = true;
								info.Buy = false;
								this.tankInfos[k] = info;
								this.SetTankMaterialsToBlack(info.gameObject);
								break;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Single-player uses the fixed name list, forces tier 3 and marks every tank as owned and
	/// unlocked.
	/// </summary>
	private void InitializeSingleplayerList()
	{
		if (this.tankInfos.Count != 0)
		{
			for (int i = 0; i < this.tankInfos.Count; i++)
			{
				UnityEngine.Object.Destroy(this.tankInfos[i].gameObject);
			}
			this.tankInfos.Clear();
		}
		Tank tank = null;
		for (int j = 0; j < this.singleplayerTanks.Count; j++)
		{
			// In single-player the Tank component comes from the prefab instance itself. Its name
			// is then overwritten with the list entry.
			GameObject tankObject = UnityEngine.Object.Instantiate(Resources.Load(this.singleplayerTanks[j]), this.tankTransforms[j].position, this.tankTransforms[j].rotation) as GameObject;
			tank = tankObject.GetComponent<Tank>();
			tankObject.transform.parent = this.tankSlider.slider.transform;
			tankObject.transform.localScale = this.tankTransforms[j].localScale;
			tankObject.AddComponent<TankInfo>();
			TankInfo info = tankObject.GetComponent<TankInfo>();
			info.Tank = tank;
			tank.TankName = this.singleplayerTanks[j];
			tank.Tier = 3;
			tankObject.gameObject.name = tank.TankName;
			info.Buy = false;
			info.Locked = false;
			this.tankInfos.Add(info);
		}
	}

	/// <summary>
	/// Orders the list as owned, then purchasable, then locked, each group by ID. It moves models
	/// into that slot order and rebuilds allTanks to match, so indexes in both lists line up
	/// afterwards.
	/// </summary>
	public void SortTanks()
	{
		List<TankInfo> ownedTanks = new List<TankInfo>();
		List<TankInfo> buyableTanks = new List<TankInfo>();
		List<TankInfo> lockedTanks = new List<TankInfo>();
		for (int i = 0; i < this.tankInfos.Count; i++)
		{
			// Ownership is decided by name against userTanks. Unowned tanks are split by the Buy
			// flag that InitializeMultiplayerList set.
			bool owned = false;
			for (int j = 0; j < this.userTanks.Count; j++)
			{
				if (this.tankInfos[i].Tank.TankName == this.userTanks[j].TankName)
				{
					ownedTanks.Add(this.tankInfos[i]);
					owned = true;
					break;
				}
			}
			if (!owned)
			{
				if (this.tankInfos[i].Buy)
				{
					buyableTanks.Add(this.tankInfos[i]);
				}
				else
				{
					lockedTanks.Add(this.tankInfos[i]);
				}
			}
		}
		// Example: owned IDs 5 and 1, purchasable 7, locked 9 and 3 give the final order 1, 5, 7,
		// 3, 9.
		ownedTanks.Sort(new Comparison<TankInfo>(TankManager.CompareListByID));
		buyableTanks.Sort(new Comparison<TankInfo>(TankManager.CompareListByID));
		lockedTanks.Sort(new Comparison<TankInfo>(TankManager.CompareListByID));
		this.tankInfos.Clear();
		for (int k = 0; k < ownedTanks.Count; k++)
		{
			this.tankInfos.Add(ownedTanks[k]);
		}
		for (int l = 0; l < buyableTanks.Count; l++)
		{
			this.tankInfos.Add(buyableTanks[l]);
		}
		for (int m = 0; m < lockedTanks.Count; m++)
		{
			this.tankInfos.Add(lockedTanks[m]);
		}
		List<Tank> sortedTanks = new List<Tank>();
		for (int n = 0; n < this.tankInfos.Count; n++)
		{
			// Each model moves to its new slot, so the on-screen order follows the sorted list.
			this.tankInfos[n].gameObject.transform.localPosition = this.tankTransforms[n].localPosition;
			// allTanks is rebuilt in the same order, matched by ID, so index n refers to the same
			// tank in both lists.
			for (int j = 0; j < this.allTanks.Count; j++)
			{
				if (this.tankInfos[n].Tank.ID == this.allTanks[j].ID)
				{
					// Records the slot the current selection moved to. Init uses it as snapToID
					// after a purchase.
					if (this.selected != null && this.tankInfos[n].Tank.ID == this.selectedTank.ID)
					{
						this.snapToID = n;
					}
					sortedTanks.Add(this.allTanks[j]);
				}
			}
		}
		// When nothing has been selected yet, snapping goes to the first slot.
		if (this.selected == null)
		{
			this.snapToID = 0;
		}
		this.allTanks = sortedTanks;
	}

	/// <summary>
	/// Adds the next-level price of each stat to currentCost in turn while the running total stays
	/// strictly below the player's money. It uses the tank's saved levels, not the planned ones. At
	/// level 5 Cost throws.
	/// </summary>
	public void CheckUpgradePrices()
	{
		int totalCost = 0;
		// Example: money 200, ID 1, all levels 0. The totals go 38, 76, 114, 152, 190, each below
		// 200, so all five are added and enabled. With money 190 the mobility step would fail the
		// strict test.
		totalCost = this.currentCost + this.costInfos[this.selectedTank.ID - 1].Cost(this.selectedTank.DamageUpgrade);
		if (totalCost < Account.Instance.GetPlayerMoney())
		{
			this.currentCost += this.costInfos[this.selectedTank.ID - 1].Cost(this.selectedTank.DamageUpgrade);
			// Only isEnabled is changed here. The button's visual state is not set.
			this.dmgPlusButton.isEnabled = true;
		}
		else
		{
			this.dmgPlusButton.isEnabled = false;
		}
		totalCost = this.currentCost + this.costInfos[this.selectedTank.ID - 1].Cost(this.selectedTank.ArmorUpgrade);
		if (totalCost < Account.Instance.GetPlayerMoney())
		{
			this.currentCost += this.costInfos[this.selectedTank.ID - 1].Cost(this.selectedTank.ArmorUpgrade);
			this.armPlusButton.isEnabled = true;
		}
		else
		{
			this.armPlusButton.isEnabled = false;
		}
		totalCost = this.currentCost + this.costInfos[this.selectedTank.ID - 1].Cost(this.selectedTank.FireRateUpgrade);
		if (totalCost < Account.Instance.GetPlayerMoney())
		{
			this.currentCost += this.costInfos[this.selectedTank.ID - 1].Cost(this.selectedTank.FireRateUpgrade);
			this.firePlusButton.isEnabled = true;
		}
		else
		{
			this.firePlusButton.isEnabled = false;
		}
		totalCost = this.currentCost + this.costInfos[this.selectedTank.ID - 1].Cost(this.selectedTank.SpeedUpgrade);
		if (totalCost < Account.Instance.GetPlayerMoney())
		{
			this.currentCost += this.costInfos[this.selectedTank.ID - 1].Cost(this.selectedTank.SpeedUpgrade);
			this.speedPlusButton.isEnabled = true;
		}
		else
		{
			this.speedPlusButton.isEnabled = false;
		}
		totalCost = this.currentCost + this.costInfos[this.selectedTank.ID - 1].Cost(this.selectedTank.MobilityUpgrade);
		if (totalCost < Account.Instance.GetPlayerMoney())
		{
			this.currentCost += this.costInfos[this.selectedTank.ID - 1].Cost(this.selectedTank.MobilityUpgrade);
			this.mobPlusButton.isEnabled = true;
		}
		else
		{
			this.mobPlusButton.isEnabled = false;
		}
	}

	/// <summary>
	/// Handles one +/- press. Raising a level adds the price of the current level to currentCost.
	/// Lowering a level steps back first and then subtracts the price of the level it landed on, so
	/// the total is exactly undone. Example: damage from 2 to 3 adds Cost(2), and going back from 3
	/// to 2 subtracts Cost(2).
	/// </summary>
	public void UpgradeTank()
	{
		// The pressed button's UpgradeAttribute gives the stat and the direction (up means plus).
		UpgradeAttribute attribute = UIButton.current.GetComponent<UpgradeAttribute>();
		bool affordable = true;
		switch (attribute.skill)
		{
		case UpgradeSkills.Damage:
			if (attribute.up)
			{
				if (this.startUpgrades[0] < 5)
				{
					int totalCost = this.currentCost + this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[0]);
					// Uses <=, so a plan may spend exactly all the player's money.
					// CheckUpgradePrices uses a strict <.
					if (totalCost <= Account.Instance.GetPlayerMoney())
					{
						this.currentCost += this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[0]);
						this.startUpgrades[0]++;
					}
					else
					{
						// When the step cannot be afforded, the stat's own refresh is skipped, but
						// the full refresh at the end still runs.
						affordable = false;
					}
				}
				else
				{
					this.fireUpgradeLabel.text = Localization.Get("MaxLevel");
				}
			}
			else if (this.startUpgrades[0] > this.selectedTank.DamageUpgrade)
			{
				this.startUpgrades[0]--;
				this.currentCost -= this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[0]);
			}
			this.completeCostLabel.text = this.currentCost.ToString();
			if (affordable)
			{
				this.UpdateDamage(false);
			}
			break;
		// Armour follows the same rules with startUpgrades index 1 and the saved ArmorUpgrade as
		// its floor.
		case UpgradeSkills.Armour:
			if (attribute.up)
			{
				if (this.startUpgrades[1] < 5)
				{
					int totalCost = this.currentCost + this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[1]);
					if (totalCost <= Account.Instance.GetPlayerMoney())
					{
						this.currentCost += this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[1]);
						this.startUpgrades[1]++;
					}
					else
					{
						affordable = false;
					}
				}
				else
				{
					this.armourUpgradeLabel.text = Localization.Get("MaxLevel");
				}
			}
			else if (this.startUpgrades[1] > this.selectedTank.ArmorUpgrade)
			{
				this.startUpgrades[1]--;
				this.currentCost -= this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[1]);
			}
			this.completeCostLabel.text = this.currentCost.ToString();
			if (affordable)
			{
				this.UpdateArmour(false);
			}
			break;
		// Fire rate uses index 2. Raising its level shortens the reload, but the pricing is the
		// same as for other stats.
		case UpgradeSkills.FireRate:
			if (attribute.up)
			{
				if (this.startUpgrades[2] < 5)
				{
					int totalCost = this.currentCost + this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[2]);
					if (totalCost <= Account.Instance.GetPlayerMoney())
					{
						this.currentCost += this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[2]);
						this.startUpgrades[2]++;
					}
					else
					{
						affordable = false;
					}
				}
				else
				{
					this.reloadUpgradeLabel.text = Localization.Get("MaxLevel");
				}
			}
			else if (this.startUpgrades[2] > this.selectedTank.FireRateUpgrade)
			{
				this.startUpgrades[2]--;
				this.currentCost -= this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[2]);
			}
			this.completeCostLabel.text = this.currentCost.ToString();
			if (affordable)
			{
				this.UpdateFireRate(false);
			}
			break;
		// Speed uses index 3 with the saved SpeedUpgrade as its floor.
		case UpgradeSkills.Speed:
			if (attribute.up)
			{
				if (this.startUpgrades[3] < 5)
				{
					int totalCost = this.currentCost + this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[3]);
					if (totalCost <= Account.Instance.GetPlayerMoney())
					{
						this.currentCost += this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[3]);
						this.startUpgrades[3]++;
					}
					else
					{
						affordable = false;
					}
				}
				else
				{
					this.speedUpgradeLabel.text = Localization.Get("MaxLevel");
				}
			}
			else if (this.startUpgrades[3] > this.selectedTank.SpeedUpgrade)
			{
				this.startUpgrades[3]--;
				this.currentCost -= this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[3]);
			}
			this.completeCostLabel.text = this.currentCost.ToString();
			if (affordable)
			{
				this.UpdateSpeed(false);
			}
			break;
		// Mobility uses index 4 with the saved MobilityUpgrade as its floor.
		case UpgradeSkills.Mobility:
			if (attribute.up)
			{
				if (this.startUpgrades[4] < 5)
				{
					int totalCost = this.currentCost + this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[4]);
					if (totalCost <= Account.Instance.GetPlayerMoney())
					{
						this.currentCost += this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[4]);
						this.startUpgrades[4]++;
					}
					else
					{
						affordable = false;
					}
				}
				else
				{
					this.mobilityUpgradeLabel.text = Localization.Get("MaxLevel");
				}
			}
			else if (this.startUpgrades[4] > this.selectedTank.MobilityUpgrade)
			{
				this.startUpgrades[4]--;
				this.currentCost -= this.costInfos[this.selectedTank.ID - 1].Cost(this.startUpgrades[4]);
			}
			this.completeCostLabel.text = this.currentCost.ToString();
			if (affordable)
			{
				this.UpdateMobility(false);
			}
			break;
		}
		// Refresh every stat, because a change in currentCost can make the other plus buttons
		// affordable or unaffordable.
		this.UpdateDamage(false);
		this.UpdateArmour(false);
		this.UpdateFireRate(false);
		this.UpdateSpeed(false);
		this.UpdateMobility(false);
	}

	public void Checkout()
	{
		// Only submit a nonzero plan the player can still afford. If nothing is planned, do
		// nothing silently.
		if (this.currentCost > 0 && this.currentCost <= Account.Instance.GetPlayerMoney())
		{
			// The server call takes the levels in the order armour, damage, speed, fire rate,
			// mobility, which differs from the order of startUpgrades. Keep this mapping if either
			// order changes.
			BackendConnection.SetAllUpgradesAsync(Account.Instance.sessionID, this.selectedTank.TankName, this.currentCost.ToString(), this.startUpgrades[1], this.startUpgrades[0], this.startUpgrades[3], this.startUpgrades[2], this.startUpgrades[4], delegate(string s)
			{
				if (!Account.Instance.CheckError(s))
				{
					// The count and labels are reset at once, while the full reload of owned data
					// happens later through LoadUserTanks and Update.
					this.selected.upgradeCount = this.CalcUpgradeCount(this.FindUserTank(this.selected.Tank));
					this.tankUpgradeCountLabel.text = this.selected.upgradeCount + " / 25";
					this.currentCost = 0;
					this.completeCostLabel.text = this.currentCost.ToString();
					// Clears all five entries in one chained assignment.
					this.curUpCosts[0] = (this.curUpCosts[1] = (this.curUpCosts[2] = (this.curUpCosts[3] = (this.curUpCosts[4] = 0))));
					Account.Instance.GetMoney();
					// Skip the next Update so it does not react before the tank reload has
					// started. After that, updateAfterUpgradeCheckout makes Update re-run Init
					// once Server.handlingRoutines clears.
					this.ignoreNextUpdate = true;
					this.updateAfterUpgradeCheckout = true;
					this.LoadUserTanks();
				}
				else
				{
					Account.Instance.CreateErrorPopUp(Localization.Get("Error2"), string.Empty, false);
				}
			});
		}
		else if (this.currentCost != 0)
		{
			Account.Instance.CreateErrorPopUp(Localization.Get("ErrorMoney1"), string.Empty, false);
		}
	}

	/// <summary>
	/// Drops the plan and sets the levels back to the saved ones. Passing false leaves the base
	/// sliders where they are.
	/// </summary>
	public void Cancel()
	{
		this.startUpgrades[0] = this.selectedTank.DamageUpgrade;
		this.startUpgrades[1] = this.selectedTank.ArmorUpgrade;
		this.startUpgrades[2] = this.selectedTank.FireRateUpgrade;
		this.startUpgrades[3] = this.selectedTank.SpeedUpgrade;
		this.startUpgrades[4] = this.selectedTank.MobilityUpgrade;
		this.UpdateDamage(false);
		this.UpdateArmour(false);
		this.UpdateFireRate(false);
		this.UpdateSpeed(false);
		this.UpdateMobility(false);
		this.currentCost = 0;
		this.completeCostLabel.text = this.currentCost.ToString();
	}

	/// <summary>
	/// Reads the skin number stored on the pressed button, previews it on the turntable, then
	/// updates the price and apply state.
	/// </summary>
	public void ChangeSkin()
	{
		int skinId = UIButton.current.GetComponent<SkinButtonAttr>().ID;
		this.turnTable.ChangeSkin(skinId);
		this.SetSkinInfo(skinId);
	}

	/// <summary>
	/// Finds the skin whose name contains "Premium" plus id. A cost of 0 means the skin is free, or
	/// that no match was found. An unowned paid skin shows its price instead of the apply button.
	/// </summary>
	private void SetSkinInfo(int id)
	{
		this.skinID = id;
		int num = 0;
		string value = string.Empty;
		Tank.SkinInfo skinInfo = new Tank.SkinInfo();
		for (int i = 0; i < this.allTanks.Count; i++)
		{
			if (this.allTanks[i].TankName == this.selectedTank.TankName)
			{
				for (int j = 0; j < this.allTanks[i].TankSkins.Count; j++)
				{
					// Matching is by substring on "Premium" + id, and the first skin in list order
					// whose name contains it is used. For example, id 2 searches for "Premium2".
					if (this.allTanks[i].TankSkins[j].skinName.Contains("Premium" + id.ToString()))
					{
						skinInfo = this.allTanks[i].TankSkins[j];
						num = skinInfo.hardCurrencyCost;
						value = skinInfo.skinName;
						break;
					}
				}
				break;
			}
		}
		if (num == 0)
		{
			this.applyButton.SetActive(true);
			this.skinContainer.SetActive(false);
		}
		else
		{
			// A paid skin shows its price only if the owned copy lacks it. If the tank is not in
			// userTanks at all, neither control is changed.
			for (int k = 0; k < this.userTanks.Count; k++)
			{
				if (this.userTanks[k].TankName == this.selectedTank.TankName)
				{
					bool flag = false;
					for (int l = 0; l < this.userTanks[k].TankSkins.Count; l++)
					{
						if (this.userTanks[k].TankSkins[l].skinName == value)
						{
							flag = true;
							break;
						}
					}
					if (!flag)
					{
						this.SkinCostLabel.text = num.ToString();
						this.SkinNameLabel.text = value;
						this.applyButton.SetActive(false);
						this.skinContainer.SetActive(true);
					}
					else
					{
						this.applyButton.SetActive(true);
						this.skinContainer.SetActive(false);
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Sums the five saved levels, so the result ranges from 0 to 25. A null tank counts as 0.
	/// </summary>
	private int CalcUpgradeCount(Tank tank)
	{
		if (tank == null)
		{
			return 0;
		}
		int count = 0;
		count += tank.ArmorUpgrade;
		count += tank.DamageUpgrade;
		count += tank.SpeedUpgrade;
		count += tank.FireRateUpgrade;
		return count + tank.MobilityUpgrade;
	}

	public void SetTankMaterialsToBlack(GameObject tank)
	{
		// Replaces the material on every mesh except the two track meshes, their LOD versions and
		// the shadow. Names must match exactly, including case.
		MeshRenderer[] componentsInChildren = tank.GetComponentsInChildren<MeshRenderer>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			if (!componentsInChildren[i].name.Equals("Lefttrack") && !componentsInChildren[i].name.Equals("Righttrack") && !componentsInChildren[i].name.Equals("LefttrackLOD") && !componentsInChildren[i].name.Equals("RighttrackLOD") && !componentsInChildren[i].name.Equals("TankShadow"))
			{
				componentsInChildren[i].material = Account.Instance.blackSkin;
			}
		}
	}

	public void SetTankMaterialsToGreyscale(GameObject tank)
	{
		// Same exclusions as the black version, using Account's grey material to mark purchasable
		// tanks.
		MeshRenderer[] componentsInChildren = tank.GetComponentsInChildren<MeshRenderer>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			if (!componentsInChildren[i].name.Equals("Lefttrack") && !componentsInChildren[i].name.Equals("Righttrack") && !componentsInChildren[i].name.Equals("LefttrackLOD") && !componentsInChildren[i].name.Equals("RighttrackLOD") && !componentsInChildren[i].name.Equals("TankShadow"))
			{
				componentsInChildren[i].material = Account.Instance.greySkin;
			}
		}
	}

	/// <summary>
	/// Applies skin 0, clears the lock flags, re-sorts so the tank joins the owned group, then
	/// moves the slider to its new slot.
	/// </summary>
	public void SetTankAsBought()
	{
		this.ApplySelectedSkinToTank(0);
		this.selected.Buy = false;
		this.selected.Locked = false;
		this.SortTanks();
		this.tankSlider.SetPosition(this.FindIndex(this.selected));
	}

	public void SetBoughtSkin()
	{
		// Reloads the owned tanks and points the selected model's TankInfo at the owned copy, so
		// it carries the new skins. The method stops at the first match.
		this.userTanks = Account.Instance.GetUserTanksInfo();
		foreach (TankInfo info in this.tankInfos)
		{
			if (info.Tank.ID == this.selected.Tank.ID)
			{
				foreach (Tank userTank in this.userTanks)
				{
					if (userTank.ID == info.Tank.ID)
					{
						info.Tank = userTank;
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// Applies whatever skin SetSkinInfo last recorded in skinID.
	/// </summary>
	public void ApplyCustomization()
	{
		this.ApplySelectedSkinToTank(this.skinID);
	}

	/// <summary>
	/// Skin index id selects from Account.Instance.skins. Tracks and shadow meshes keep their own
	/// materials.
	/// </summary>
	public void ApplySelectedSkinToTank(int id)
	{
		// The chosen index is stored on the TankInfo so PrepareForGame can pass it to Account.
		this.selected.currentId = id;
		MeshRenderer[] componentsInChildren = this.selected.GetComponentsInChildren<MeshRenderer>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			if (!componentsInChildren[i].name.Equals("Lefttrack") && !componentsInChildren[i].name.Equals("Righttrack") && !componentsInChildren[i].name.Equals("LefttrackLOD") && !componentsInChildren[i].name.Equals("RighttrackLOD") && !componentsInChildren[i].name.Equals("TankShadow"))
			{
				// id must be a valid index into Account.Instance.skins.
				componentsInChildren[i].material = Account.Instance.skins[id];
			}
		}
	}

	/// <summary>
	/// Finds a model by tank ID and returns −1 if none matches.
	/// </summary>
	private int FindIndex(TankInfo t)
	{
		for (int i = 0; i < this.tankInfos.Count; i++)
		{
			if (t.Tank.ID == this.tankInfos[i].Tank.ID)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Sorts ascending by tank ID.
	/// </summary>
	private static int CompareListByID(TankInfo a, TankInfo b)
	{
		return a.Tank.ID.CompareTo(b.Tank.ID);
	}

	/// <summary>
	/// Copies the selected tank's name, class and applied skin index to Account before a match
	/// starts.
	/// </summary>
	public void PrepareForGame()
	{
		Account.Instance.selectedTank = this.selectedTank.TankName;
		Account.Instance.tankType = this.selectedTank.ClassType;
		Account.Instance.skinId = this.selected.currentId;
	}

	/// <summary>
	/// Requests fresh owned tanks and money, then waits for the data in a coroutine. The string
	/// passed to StartCoroutine must match the method name exactly.
	/// </summary>
	public void CheckForCorruption()
	{
		Account.Instance.GetUserTanks();
		Account.Instance.GetMoney();
		base.StartCoroutine("WaitForDataLoaded");
	}

	/// <summary>
	/// Polls every 0.1 s until both server lists are non-empty. If the player owns no tanks, it
	/// never finishes.
	/// </summary>
	private IEnumerator WaitForDataLoaded()
	{
		while (Account.Instance.GetUserTanksInfo().Count == 0 || Account.Instance.GetTankUpgradeIncrements().Count == 0)
		{
			yield return new WaitForSeconds(0.1f);
		}
		this.CorruptionCheck();
		yield break;
	}

	/// <summary>
	/// Compares the tanks and increments held here with freshly loaded server data. Any mismatch
	/// sends the player back to the start panel. HandleCorruption may be called several times in
	/// one pass.
	/// </summary>
	private void CorruptionCheck()
	{
		List<Tank> list = Account.Instance.GetUserTanksInfo();
		// A different count is reported, and checking still continues into the per-tank
		// comparison.
		if (this.userTanks.Count != list.Count)
		{
			this.HandleCorruption();
		}
		for (int i = 0; i < this.userTanks.Count; i++)
		{
			// Each locally held tank must be found in the fresh list using List.Contains, then its
			// server entry is located by ID. The last entry with a matching ID is used.
			if (!list.Contains(this.userTanks[i]))
			{
				this.HandleCorruption();
			}
			else
			{
				Tank tank = null;
				using (List<Tank>.Enumerator enumerator = list.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						Tank current = enumerator.Current;
						if (current.ID == this.userTanks[i].ID)
						{
							tank = current;
						}
					}
				}
				// Any of the five saved levels differing from the server copy counts as a
				// mismatch.
				if (this.userTanks[i].DamageUpgrade != tank.DamageUpgrade || this.userTanks[i].ArmorUpgrade != tank.ArmorUpgrade || this.userTanks[i].SpeedUpgrade != tank.SpeedUpgrade || this.userTanks[i].FireRateUpgrade != tank.FireRateUpgrade || this.userTanks[i].MobilityUpgrade != tank.MobilityUpgrade)
				{
					this.HandleCorruption();
				}
				// Only skins held locally are checked. Extra skins present on the server do not
				// trigger a mismatch.
				List<Tank.SkinInfo> skins = tank.GetSkins();
				List<Tank.SkinInfo> skins2 = this.userTanks[i].GetSkins();
				foreach (Tank.SkinInfo current2 in skins2)
				{
					if (!skins.Contains(current2))
					{
						this.HandleCorruption();
					}
				}
			}
		}
		List<UpgradeIncrements> tankUpgradeIncrements = Account.Instance.GetTankUpgradeIncrements();
		// Compares increments by position, so both lists must be in the same order. A server list
		// shorter than the local list throws.
		for (int j = 0; j < this.increments.Count; j++)
		{
			if (tankUpgradeIncrements[j].GetDamage() != this.increments[j].GetDamage() || tankUpgradeIncrements[j].GetArmor() != this.increments[j].GetArmor() || tankUpgradeIncrements[j].GetSpeed() != this.increments[j].GetSpeed() || tankUpgradeIncrements[j].GetFireRate() != this.increments[j].GetFireRate() || tankUpgradeIncrements[j].GetMobility() != this.increments[j].GetMobility())
			{
				this.HandleCorruption();
			}
		}
	}

	/// <summary>
	/// Returns to the start panel when a panel manager is known. Otherwise the mismatch has no
	/// effect.
	/// </summary>
	private void HandleCorruption()
	{
		if (this.panelManager != null)
		{
			this.panelManager.GoToStart();
		}
	}

	/// <summary>
	/// Per-level upgrade price table for one tank. Cost(n) is the price of moving a stat from level
	/// n to n+1, so valid n is 0..4; passing 5 throws IndexOutOfRangeException.
	/// </summary>
	private class UpgradeCost
	{
		private int[] costs;

		public UpgradeCost(int[] _values)
		{
			// Stores the five prices for this tank in level order, from step 0→1 to step 4→5.
			this.costs = _values;
		}

		/// <summary>
		/// No bounds check. Every caller tests that the level is below 5 before asking for its
		/// price, and that check has to stay in place.
		/// </summary>
		public int Cost(int level)
		{
			return this.costs[level];
		}
	}
}
