// Stand-in for the Unity player's loop: it wakes components, runs Start, FixedUpdate, Update, coroutines, Invoke and LateUpdate each frame, and destroys what was marked.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
	public static class Engine
	{
		/** How deep a placeholder fills serialized fields with blank children. */
		public const int PlaceholderDepth = 6;
		/** How many blank elements a placeholder's array of objects gets, as a prefab's list of items would hold. */
		public const int PlaceholderArrayLength = 12;

		/** Numbers (flags, names) that the game's prefabs set and that its code cannot run with at zero (type.field): a placeholder of the type gets them (a JSON text for a field of another kind: a fresh value read from it). */
		static readonly Dictionary<string, object> prefabNumbers = new Dictionary<string, object>
		{
			{ "UICardPage.row", 2 }, { "UICardPage.column", 4 }, { "UIWrapContent.childeCountInScreen", 4 }, { "UICardPage.enableClickAndDrag", true },
			{ "EquipmentTable.enableClick", true }, { "EquipmentPage.enableDrag", true },
			{ "FestivalGroup.count", 3 }, { "FestivalItem.notification", "module_christmas_flip_req" },
			// the card lists' sort options, a button each: by stars, level and the order the cards were got in
			{ "SortSelector.cfgList", "[{\"prop\":\"star\"},{\"prop\":\"level\"},{\"prop\":\"get\"}]" },
		};

		/** Components that the game's prefabs hold on a child of the object that looks for them in its children (and that a blank one on the object itself would stand in for wrongly). */
		internal static readonly HashSet<string> prefabChildren = new HashSet<string> { "QuestAutoExploreRewardManager", "NoticeItem" };

		/** Components that the game's prefabs hold as many of on children of their own, where the code gathers them from its children (holder type or name/component type): how many. */
		static readonly Dictionary<string, int> prefabChildCounts = new Dictionary<string, int>
		{
			{ "MagicBoatMergeView/StorageIemParent", 1 }, { "StorageIemParent/StorageItem_Card", 6 },
			{ "MiniGameTenDraw/MiniGameItems", 10 }, { "DismissSprits/UISprite", 10 },
			// the anti-cheat question's six icons
			{ "Content/UISprite", 6 },
			// the survey's choices, as many as its longest question's answers
			{ "Content/ChooseBoxItem", 4 },
		};

		/** How many of the type a placeholder's prefab holds on its children (0: none known). */
		internal static int ChildCount(GameObject go, Type type)
		{
			int count;
			if (prefabChildCounts.TryGetValue(go.name + "/" + type.Name, out count))
			{
				return count;
			}
			foreach (Component c in go.GetComponents(typeof(Component)))
			{
				if (prefabChildCounts.TryGetValue(c.GetType().Name + "/" + type.Name, out count))
				{
					return count;
				}
			}
			return 0;
		}

		/** Arrays and lists that the game's prefabs hold a fixed number of and that its code fills from (or reads by) as many values (type.field): a placeholder of the type gets that many. */
		static readonly Dictionary<string, int> prefabLengths = new Dictionary<string, int>
		{
			{ "MagicForestDetailView.m_rewardsItem", 4 }, { "DataForm.ColumnsWidths", 5 }, { "QuestAutoExploreModule.roundButtons", 3 },
			// the wheel-war preview's 36 cards, 4 a grid
			{ "DeckWheelWarPreview.cardGrids", 9 },
			{ "VIPSummon.ItemIcons", 3 }, { "VIPSummon.ItemIcons_Ota", 3 }, { "VIPSummon.ItemIconsLeft", 3 }, { "VIPSummon.ItemIconsLefts_Ota", 3 },
			{ "VIPSummon.ItemIconsRight", 3 }, { "VIPSummon.ItemIconsRight_Ota", 3 },
			// the GvG enrolment's battle times, one a time the server offers
			{ "GuildBattleEntryView.mCheckboxList", 3 }, { "GuildBattleEntryView.mSecondeCheckboxList", 3 },
			{ "SortSelector.SortButtonList", 3 },
			// the wheel war's three groups, a button each
			{ "DeckTopWheelWarInfo.buttons", 3 },
			// a list that the view fills itself
			{ "SettingLangView.options", 0 },
		};

		/** Component fields whose prefab holds a kind that neither the field's name nor its type tells (object/field, or object/fieldN for an array's N-th item): that kind. */
		static readonly Dictionary<string, string> prefabKinds = new Dictionary<string, string>
		{
			{ "tables6/itemPrefab", "AbyssBossItem" },
			// the deck editor's tops, one an edit mode: the main party's totals and the wheel war's groups
			{ "newDeckEditPanelView/tops0", "DeckTopInfo" }, { "newDeckEditPanelView/tops7", "DeckTopWheelWarInfo" },
			// the fighting panels' sides: the player's squads, against a rival's squads or a boss
			{ "playerFightingPanel/host", "ArmyForce" }, { "playerFightingPanel/guest", "EnemyForce" },
			{ "bossFightingPanel/host", "ArmyForce" }, { "bossFightingPanel/guest", "BossForce" },
			{ "guildBossView/host", "ArmyForce" }, { "castleBossView/host", "ArmyForce" },
		};

		/** Game components that a prefab holds as a subclass under a given holder (holder type/asked type): that kind. */
		static readonly Dictionary<string, string> prefabItemKinds = new Dictionary<string, string>
		{
			{ "StorageDeck/StorageItem", "StorageItem_Card" }, { "SellCardView/StorageItem", "StorageItem_Card" },
			// the card slots: the leaders and followers of the upgrades, the enhance's sacrifices, the evolve's two cards and its sell list
			{ "StorageLeader/StorageItem", "StorageItem_Card" }, { "StorageFollower/StorageItem", "StorageItem_Card" },
			{ "EnhanceView/StorageItem", "StorageItem_Card" }, { "EvolveCardItem/StorageItem", "StorageItem_Card" }, { "EvolveSellView/StorageItem", "StorageItem_Card" },
			// the equipment screens' pages and slot tables hold equipment
			{ "EquipmentPage/StorageItem", "StorageItem_Equipment" }, { "EquipmentFitView/StorageItem", "StorageItem_Equipment" },
			{ "EquipmentUpgradeView/StorageItem", "StorageItem_Equipment" }, { "EquipmentResolveView/StorageItem", "StorageItem_Equipment" },
		};

		/** The kind a placeholder under such a holder answers when asked for the type, else the type. */
		internal static Type ItemKind(GameObject go, Type type)
		{
			for (Transform t = go.transform.parent; t != null; t = t.parent)
			{
				foreach (Component c in t.gameObject.GetComponents(typeof(Component)))
				{
					string kind;
					if (prefabItemKinds.TryGetValue(c.GetType().Name + "/" + type.Name, out kind))
					{
						return type.Assembly.GetType(kind) ?? type;
					}
				}
			}
			return type;
		}

		/** Views whose prefab holds a tween on the view's own object that sends its end to the view (view type: the method). */
		static readonly Dictionary<string, string> prefabOwnTweens = new Dictionary<string, string> { { "QuestionnaireView", "OnClosed" } };

		/** List items whose prefab holds a button message that the code points at the view listing them (item type: the view's handler, which takes the touched item). */
		static readonly Dictionary<string, string> prefabMessages = new Dictionary<string, string> { { "CastleMinimapItem", "ItemClicked" }, { "ServerMigrationItem", "OnClickItem" } };

		/** A part that a placeholder gets on its own object: a tween's end goes where the view's prefab sends it, a list item's button message calls its view's handler. */
		internal static void OwnPart(GameObject go, Component c)
		{
			UIButtonMessage message = c as UIButtonMessage;
			foreach (Component item in message == null ? new Component[0] : go.GetComponents(typeof(Component)))
			{
				string function;
				if (prefabMessages.TryGetValue(item.GetType().Name, out function))
				{
					message.functionName = function;
				}
			}
			UITweener tween = c as UITweener;
			foreach (Component view in tween == null ? new Component[0] : go.GetComponents(typeof(Component)))
			{
				string method;
				if (prefabOwnTweens.TryGetValue(view.GetType().Name, out method))
				{
					tween.eventReceiver = go;
					tween.callWhenFinished = method;
				}
			}
		}

		/** Tweens and inputs whose prefab sends their end (callWhenFinished) or their submit to the view that holds them (type.field: the method an input calls, or null). */
		static readonly Dictionary<string, string> prefabReceivers = new Dictionary<string, string>
		{
			{ "OfferToolView.posTween", null }, { "OfferToolView.scaleTween", null }, { "GuildOptionsPageView.guildDesc", "OnDescSubmit" },
		};

		/** Inputs whose prefab shows their text on a label of the same view (type.field: the label's field). */
		static readonly Dictionary<string, string> prefabInputLabels = new Dictionary<string, string> { { "BattleReplayItem.nameInput", "lb_name" }, { "GuildOptionsPageView.guildDesc", "descLabel" } };

		/** Fields that the game's prefabs fill with a component on the object itself, where the code's own click handler sits (type.field). */
		static readonly HashSet<string> prefabOwn = new HashSet<string>
		{
			"ToolBarTemplate.button",
		};

		/** Fields that the game's prefabs hold inside a container of their own, which the code shows and hides through their parent (type.field). */
		static readonly HashSet<string> prefabHeld = new HashSet<string> { "MiniGameView.otaCostIcon" };

		/** Parts that the game's prefabs hold hidden, which the code shows on a touch (type.field). */
		static readonly HashSet<string> prefabHidden = new HashSet<string> { "CastleMinimapItem.highBG", "CastleWorldMapView.rankingDialog" };

		/** Parts that the game's prefabs place beside the slot their items are dragged to, whose code tells a drag from a scroll by its direction (type.field): their local place. */
		static readonly Dictionary<string, Vector3> prefabPlaces = new Dictionary<string, Vector3>
		{
			{ "EquipmentUpgradeView.pageNode", new Vector3(-500f, 0f, 0f) }, { "EquipmentResolveView.CandidatesPagesRoot", new Vector3(-500f, 0f, 0f) },
			{ "EquipmentFitView.pageNode", new Vector3(-500f, 0f, 0f) },
		};

		/** Fields that the game's prefabs leave empty for the code to make from another prefab when it finds them so, or fill with kinds that a blank one cannot tell, which MainContainer makes (type.field). */
		static readonly HashSet<string> prefabUnset = new HashSet<string> { "EquipmentResolveView.CandidatesPages", "DeckManagerPanelView.tops" };

		/** Checkboxes that the game's prefabs check (their object's name): a placeholder's other checkboxes start unchecked. */
		internal static readonly HashSet<string> prefabChecked = new HashSet<string>
		{
			// the card decompose screen's tabs, whose checkboxes come as the code first asks for each (so no radio group unchecks one)
			"buttonDecompose", "buttonExtract",
		};

		/** Checkboxes that the game's prefabs put in one radio group under their parent (their object's name: the group's; where a view holds several such groups, as the settings' on and off switches, the N-th of each name together), as tabs are: checking one unchecks the others. */
		internal static readonly Dictionary<string, string> prefabRadioGroups = new Dictionary<string, string>
		{
			{ "go_toggleHonor", "rankPages" }, { "go_toggleWealth", "rankPages" }, { "go_toggleBetting", "rankPages" }, { "go_toggleWise", "rankPages" },
			{ "toggle_toggleRank", "rankContent" }, { "toggle_toggleReward", "rankContent" },
			{ "leftPlayerCheckBox", "betSide" }, { "rightPlayerCheckBox", "betSide" },
			{ "togMight", "guildRanks" }, { "togWar", "guildRanks" }, { "togAttack", "gvgSlots" }, { "togDefend", "gvgSlots" },
			{ "freeJoinCheckbox", "joinType" }, { "requestJoinCheckbox", "joinType" },
			{ "checkboxOn", "settingSwitch" }, { "checkboxOff", "settingSwitch" },
		};

		/** Radio groups whose code unchecks them all, which their prefab lets be left with none checked (optionCanBeNone). */
		internal static readonly HashSet<string> prefabRadioNone = new HashSet<string> { "rankPages", "betSide" };

		/** Objects that the game's scene names otherwise than the field that holds them, where the code finds them by that name (type.field: the name). */
		static readonly Dictionary<string, string> prefabNames = new Dictionary<string, string> { { "MainContainer.screenMask", "ScreenMask" } };

		/** Fields that hold a prefab of its own, an asset in no scene, which the code copies (type.field): read from the game's code: each field whose object it hands to a copy (Instantiate's original, AddChild's prefab) and uses no other way than to test that it is there or read its name. */
		static HashSet<string> prefabAssets;

		internal static HashSet<string> PrefabAssets()
		{
			if (prefabAssets != null)
			{
				return prefabAssets;
			}
			prefabAssets = new HashSet<string>();
			HashSet<FieldInfo> copies = new HashSet<FieldInfo>(), others = new HashSet<FieldInfo>();
			OpCode[] one = new OpCode[256], two = new OpCode[256];
			foreach (FieldInfo f in typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				OpCode op = (OpCode)f.GetValue(null);
				(op.Size == 1 ? one : two)[op.Value & 0xff] = op;
			}
			Assembly game = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "Game");
			Type[] types = game == null ? new Type[0] : game.GetTypes();
			foreach (MethodBase m in types.SelectMany(t => t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Cast<MethodBase>()
				.Concat(t.GetConstructors(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))))
			{
				byte[] il = m.GetMethodBody() == null ? null : m.GetMethodBody().GetILAsByteArray();
				// each stack slot: the field its object came from, or null
				List<FieldInfo> stack = new List<FieldInfo>();
				for (int i = 0; il != null && i < il.Length;)
				{
					OpCode op = il[i] == 0xfe ? two[il[i + 1]] : one[il[i]];
					i += op.Size;
					int size = op.OperandType == OperandType.InlineNone ? 0 : op.OperandType == OperandType.ShortInlineBrTarget || op.OperandType == OperandType.ShortInlineI || op.OperandType == OperandType.ShortInlineVar ? 1
						: op.OperandType == OperandType.InlineVar ? 2 : op.OperandType == OperandType.InlineI8 || op.OperandType == OperandType.InlineR ? 8
						: op.OperandType == OperandType.InlineSwitch ? 4 + 4 * BitConverter.ToInt32(il, i) : 4;
					int token = size == 4 ? BitConverter.ToInt32(il, i) : 0;
					i += size;
					MemberInfo member = null;
					try
					{
						member = op.OperandType == OperandType.InlineField || op.OperandType == OperandType.InlineMethod ? m.Module.ResolveMember(token, m.DeclaringType.IsGenericType ? m.DeclaringType.GetGenericArguments() : null, m.IsGenericMethod ? m.GetGenericArguments() : null) : null;
					}
					catch (Exception)
					{
						stack.Clear();
						continue;
					}
					MethodBase called = member as MethodBase;
					int pops = called != null ? called.GetParameters().Length + (!called.IsStatic && op != OpCodes.Newobj ? 1 : 0)
						: op.StackBehaviourPop == StackBehaviour.Pop0 || op.StackBehaviourPop == StackBehaviour.Varpop ? 0 : op.StackBehaviourPop.ToString().Split('_').Length;
					int pushes = called != null ? (op == OpCodes.Newobj || (called is MethodInfo && ((MethodInfo)called).ReturnType != typeof(void)) ? 1 : 0)
						: op.StackBehaviourPush == StackBehaviour.Push0 || op.StackBehaviourPush == StackBehaviour.Varpush ? 0 : op.StackBehaviourPush == StackBehaviour.Push1_push1 ? 2 : 1;
					FieldInfo[] args = new FieldInfo[pops];
					for (int k = pops - 1; k >= 0; k--)
					{
						args[k] = stack.Count > 0 ? stack[stack.Count - 1] : null;
						if (stack.Count > 0)
						{
							stack.RemoveAt(stack.Count - 1);
						}
					}
					FieldInfo pushed = null;
					ParameterInfo[] ps = called != null ? called.GetParameters() : new ParameterInfo[0];
					for (int k = 0; k < pops; k++)
					{
						int p = k - (pops - ps.Length);
						if (args[k] == null)
						{
							continue;
						}
						if (p >= 0 && (called.Name == "Instantiate" || called.Name == "AddChild") && (ps[p].Name == "original" || ps[p].Name == "prefab"))
						{
							copies.Add(args[k]);
						}
						else if (k == 0 && (called == null ? op.Name.StartsWith("ldelem") || op == OpCodes.Castclass || op == OpCodes.Isinst || op == OpCodes.Dup : called.Name == "get_gameObject" || called.Name == "get_transform"))
						{
							// the object's own part, or an array's item, comes from the same field
							pushed = args[0];
						}
						else if (!(called != null ? called.Name == "op_Equality" || called.Name == "op_Inequality" || called.Name == "op_Implicit" || called.Name == "get_name"
							: op.FlowControl == FlowControl.Cond_Branch || op == OpCodes.Ceq || op == OpCodes.Cgt_Un || op == OpCodes.Pop))
						{
							// a use other than a copy or a test of whether it is there: an object of the scene
							others.Add(args[k]);
						}
					}
					if (op == OpCodes.Ldfld || op == OpCodes.Ldsfld)
					{
						pushed = member as FieldInfo;
					}
					for (int k = 0; k < pushes; k++)
					{
						stack.Add(pushed);
					}
					if (op.FlowControl == FlowControl.Branch || op.FlowControl == FlowControl.Return || op.FlowControl == FlowControl.Throw)
					{
						stack.Clear();
					}
				}
			}
			foreach (FieldInfo f in copies.Except(others))
			{
				prefabAssets.Add(f.DeclaringType.Name + "." + f.Name);
			}
			return prefabAssets;
		}

		/** Whether a component of the object holds a prefab of that kind in a field of its own. */
		internal static bool HoldsPrefab(GameObject go, Type type)
		{
			foreach (Component c in go.components)
			{
				for (Type t = c.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
				{
					if (t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Any(f => type.IsAssignableFrom(f.FieldType) && PrefabAssets().Contains(t.Name + "." + f.Name)))
					{
						return true;
					}
				}
			}
			return false;
		}

		/** Parts that the game's prefabs hold on the object of another part of the same view, a component or an object (type.field, or object/field: that part's field; an array's: its items' parts, in order). */
		static readonly Dictionary<string, string> prefabShared = new Dictionary<string, string>
		{
			{ "ClassView.classesCenter", "classesGrid" },
			// the ranking's titled tabs are its pages' toggles
			{ "PlayerBattleRewardView.toggles", "go_toggleHonor go_toggleWealth go_toggleBetting go_toggleWise" },
			// the inbox attachments' rows stand under the list's table
			{ "AttachmentsListView.ItemsRootObj", "ItemsRoot" },
			// the survey's commit button holds its tween and collider
			{ "QuestionnaireView.tweenPos_Button", "go_commitButton" }, { "QuestionnaireView.imgButton_commitButton", "go_commitButton" },
			// the boss views' guest is their boss force
			{ "guildBossView/guest", "guildBossForce" }, { "castleBossView/guest", "guildBossForce" },
		};

		/** Settings that the game's prefabs give a part of theirs (type.field): the part's member and its value. */
		static readonly Dictionary<string, KeyValuePair<string, object>> prefabSettings = new Dictionary<string, KeyValuePair<string, object>>
		{
			// the inbox attachments' list shows four rows
			{ "AttachmentsListView.ClipPanel", new KeyValuePair<string, object>("clipRange", new Vector4(0f, 0f, 640f, 448f)) },
		};

		/** Fields of a view's kind that the game's prefabs fill only under that view, and leave empty elsewhere (type.field). */
		static readonly HashSet<string> prefabEnclosedOnly = new HashSet<string> { "ArmyForce.fightingView", "ArmySkill.fightingView" };

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Behaviour> live = new List<Behaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Timer> timers = new List<Timer>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal class Timer
		{
			public readonly MonoBehaviour owner;
			public readonly string method;
			public readonly Action action;
			public float due;
			public readonly float repeat;

			public Timer(MonoBehaviour owner, string method, float delay, float repeat)
			{
				this.owner = owner;
				this.method = method;
				this.due = Time.time + delay;
				this.repeat = repeat;
			}

			public Timer(Action action, float delay)
			{
				this.action = action;
				this.due = Time.time + delay;
				this.repeat = -1f;
			}
		}

		public static IEnumerable<GameObject> Roots()
		{
			return roots.ToArray();
		}

		/** Runs one frame of dt seconds. */
		public static void Step(float dt)
		{
			Time.Advance(dt);
			foreach (Behaviour b in live.ToArray())
			{
				if (!b.started && b.isActiveAndEnabled)
				{
					b.started = true;
					IEnumerator routine = Call(b, "Start") as IEnumerator;
					if (routine != null && b is MonoBehaviour)
					{
						((MonoBehaviour)b).StartCoroutine(routine);
					}
				}
			}
			// one physics step a frame, before the frame's Update, as the engine runs FixedUpdate
			Each("FixedUpdate");
			Each("Update");
			foreach (Timer t in timers.ToArray())
			{
				if (t.due > Time.time || !timers.Contains(t))
				{
					continue;
				}
				if (t.repeat > 0f)
				{
					t.due += t.repeat;
				}
				else
				{
					timers.Remove(t);
				}
				if (t.action != null)
				{
					t.action();
				}
				else if (!t.owner.destroyed)
				{
					Invoke(t.owner, t.method, null);
				}
			}
			foreach (Coroutine c in coroutines.ToArray())
			{
				c.Advance();
			}
			coroutines.RemoveAll(c => c.done);
			Each("LateUpdate");
			Input.EndFrame();
			foreach (Object o in destroyQueue.ToArray())
			{
				destroyQueue.Remove(o);
				Object.DestroyImmediate(o);
			}
		}

		/** Runs frames of dt seconds until the given game time has passed. */
		public static void Run(float seconds, float dt = 0.05f)
		{
			float end = Time.time + seconds;
			do
			{
				Step(dt);
			}
			while (Time.time < end);
		}

		/** Forgets every object and timer: a new, empty scene. */
		public static void Reset()
		{
			foreach (GameObject go in Roots())
			{
				go.DestroyNow();
			}
			roots.Clear();
			destroyQueue.Clear();
			live.Clear();
			coroutines.Clear();
			timers.Clear();
		}

		/** A level load: destroys every root object but those that DontDestroyOnLoad keeps. */
		public static void UnloadScene()
		{
			foreach (GameObject go in Roots())
			{
				if (!go.keptOnLoad)
				{
					go.DestroyNow();
				}
			}
		}

		static void Each(string method)
		{
			int bit = 1 << Array.IndexOf(frameNames, method);
			foreach (Behaviour b in live.ToArray())
			{
				if (b.frameMethods < 0)
				{
					b.frameMethods = FrameMethods(b.GetType());
				}
				if ((b.frameMethods & bit) != 0 && b.started && b.isActiveAndEnabled)
				{
					Call(b, method);
				}
			}
		}

		static readonly string[] frameNames = { "FixedUpdate", "Update", "LateUpdate" };
		static readonly Dictionary<Type, int> frameKinds = new Dictionary<Type, int>();

		/** The frame's methods that a kind has, a bit each: a frame asks only the behaviours that have its method. */
		static int FrameMethods(Type type)
		{
			int bits;
			if (!frameKinds.TryGetValue(type, out bits))
			{
				for (int i = 0; i < frameNames.Length; i++)
				{
					bits |= Find(type, frameNames[i]) != null ? 1 << i : 0;
				}
				frameKinds[type] = bits;
			}
			return bits;
		}

		internal static void Later(float delay, Action action)
		{
			timers.Add(new Timer(action, delay));
		}

		internal static void Forget(Component c)
		{
			// c is already destroyed, and Unity's null test would pass it by: reference tests instead
			Behaviour b = c as Behaviour;
			if (!ReferenceEquals(b, null))
			{
				live.Remove(b);
			}
			MonoBehaviour m = c as MonoBehaviour;
			if (!ReferenceEquals(m, null))
			{
				m.StopAllCoroutines();
				timers.RemoveAll(t => ReferenceEquals(t.owner, m));
			}
		}

		/** Wakes a component of an active object: Awake once, then OnEnable. */
		internal static void Activate(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				if (c is Behaviour)
				{
					live.Add((Behaviour)c);
				}
				Call(c, "Awake");
			}
			Behaviour b = c as Behaviour;
			if (b != null && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy)
			{
				Call(c, "OnEnable");
			}
		}

		/** An object became active (on) or inactive in the hierarchy: tells its components and its active children's. */
		internal static void Propagate(GameObject go, bool on)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed)
				{
					continue;
				}
				if (on)
				{
					Activate(c);
				}
				else
				{
					Behaviour b = c as Behaviour;
					if (b != null && b.enabled && c.awoken)
					{
						Call(c, "OnDisable");
					}
					if (c is MonoBehaviour)
					{
						((MonoBehaviour)c).StopAllCoroutines();
					}
				}
			}
			for (int i = 0; i < go.transform.childCount; i++)
			{
				GameObject child = go.transform.GetChild(i).gameObject;
				if (child.activeSelf)
				{
					Propagate(child, on);
				}
			}
		}

		/** Gives a placeholder's component what its prefab would: a blank child for each serialized object field, blank elements in arrays of objects and of the engine's structs, other arrays and lists empty, and each [Serializable] class filled alike. */
		internal static void FillPlaceholder(Component c, int depth)
		{
			Fill(c, c.GetType(), c.transform, c.gameObject.isAsset, depth);
		}

		/** The component type a prefab would hold for a field (or object) of this type: the type itself, or for a game's base kind held by a screen its kind named after the screen; for an abstract one, the subclass named like the field, else (with any) for a stand-in type (an NGUI tween) its first concrete kind by name, for one of the game's the subclass named most like the type; null when none. */
		internal static Type Concrete(Type type, string field = null, bool any = true, Type holder = null)
		{
			if (!typeof(Component).IsAssignableFrom(type) || (!type.IsAbstract && (holder == null || type.Assembly == typeof(Engine).Assembly)))
			{
				return type;
			}
			Type[] subs;
			if (!concretes.TryGetValue(type, out subs))
			{
				allTypes = allTypes ?? AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } }).ToArray();
				subs = allTypes.Where(x => !x.IsAbstract && !x.IsGenericTypeDefinition && type.IsAssignableFrom(x)).OrderBy(x => x.Name, StringComparer.Ordinal).ToArray();
				concretes[type] = subs;
			}
			if (!type.IsAbstract)
			{
				// a game's base kind held by a screen: its prefab is the kind of its family named after the screen (PVPRewardDialog's PVPBaseItem, a PVPRewardItem)
				int k = holder.Name.Length - 1;
				while (k > 0 && !char.IsUpper(holder.Name[k]))
				{
					k--;
				}
				string stem = holder.Name.Substring(0, k);
				return subs.FirstOrDefault(x => k > 0 && !type.Name.StartsWith(stem, StringComparison.Ordinal) && x.Name.StartsWith(stem, StringComparison.Ordinal) && Shared(x.Name, type.Name) > 0) ?? type;
			}
			if (field != null)
			{
				string name = field.TrimStart('_').ToLowerInvariant();
				Type named = subs.FirstOrDefault(x => x.Name.ToLowerInvariant().Contains(name));
				if (named != null)
				{
					return named;
				}
			}
			if (!any)
			{
				return type;
			}
			if (type.Assembly == typeof(Engine).Assembly)
			{
				return subs.FirstOrDefault();
			}
			Type best = null;
			int bestLength = -1;
			foreach (Type t in subs)
			{
				int n = Shared(t.Name, type.Name);
				if (n > bestLength)
				{
					best = t;
					bestLength = n;
				}
			}
			return best;
		}

		static int Shared(string a, string b)
		{
			int n = 0;
			while (n < a.Length && n < b.Length && a[n] == b[n])
			{
				n++;
			}
			return n;
		}

		static readonly Dictionary<Type, Type[]> concretes = new Dictionary<Type, Type[]>();
		static Type[] allTypes;

		static void Fill(object target, Type type, Transform parent, bool isAsset, int depth)
		{
			for (Type t = type; t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
			{
				// parts held on other parts' objects come after those parts
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).OrderBy(x => prefabShared.ContainsKey(t.Name + "." + x.Name) || prefabShared.ContainsKey(parent.name + "/" + x.Name)))
				{
					object number;
					if (prefabNumbers.TryGetValue(t.Name + "." + f.Name, out number) && Equals(f.GetValue(target), f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null))
					{
						f.SetValue(target, number is string && f.FieldType != typeof(string) ? Newtonsoft.Json.JsonConvert.DeserializeObject((string)number, f.FieldType) : number);
					}
					if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || prefabUnset.Contains(t.Name + "." + f.Name))
					{
						continue;
					}
					Type ft = Concrete(f.FieldType, f.Name, true, t) ?? f.FieldType;
					string kind;
					if (prefabKinds.TryGetValue(parent.name + "/" + f.Name, out kind))
					{
						ft = f.FieldType.Assembly.GetType(kind) ?? ft;
					}
					object had = f.GetValue(target);
					string other;
					if (had is Array && depth < PlaceholderDepth && (ft.GetElementType() == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft.GetElementType()) && Concrete(ft.GetElementType()) != null))
						&& ((Array)had).Length > 0 && Array.TrueForAll((object[])had, e => e == null))
					{
						// an array the code declares with its length (new UIInput[3]): the prefab fills each slot
						FillSlots((Array)had, ft.GetElementType(), f.Name, parent, isAsset, PrefabAssets().Contains(t.Name + "." + f.Name), depth);
						continue;
					}
					if (had != null)
					{
						continue;
					}
					string[] others = prefabShared.TryGetValue(t.Name + "." + f.Name, out other) || prefabShared.TryGetValue(parent.name + "/" + f.Name, out other) ? other.Split(' ') : null;
					if (others != null && type.GetField(others[0]).GetValue(target) != null)
					{
						// a part on the object of another (a component or an object); an array's items each on one of theirs, in order
						Type et = ft.IsArray ? ft.GetElementType() : ft;
						Array parts = Array.CreateInstance(et, others.Length);
						for (int i = 0; i < others.Length; i++)
						{
							object part = type.GetField(others[i]).GetValue(target);
							GameObject shared = part as GameObject ?? ((Component)part).gameObject;
							parts.SetValue(et == typeof(GameObject) ? (object)shared : shared.GetComponent(et), i);
						}
						f.SetValue(target, ft.IsArray ? parts : parts.GetValue(0));
					}
					else if (ft == typeof(string))
					{
						f.SetValue(target, "");
					}
					else if (ft.IsArray)
					{
						Type et = ft.GetElementType();
						Type ct = typeof(Component).IsAssignableFrom(et) ? Concrete(et, f.Name) : null;
						bool objects = depth < PlaceholderDepth && (et == typeof(GameObject) || ct != null);
						// the engine's values (colours, vectors) come as many as objects do
						bool values = et.IsValueType && et.Assembly == typeof(Engine).Assembly;
						int length;
						bool fixedLength = prefabLengths.TryGetValue(t.Name + "." + f.Name, out length);
						if (!fixedLength)
						{
							length = PlaceholderArrayLength;
						}
						Array items = Array.CreateInstance(et, objects || values || fixedLength ? length : 0);
						if (objects)
						{
							FillSlots(items, et, f.Name, parent, isAsset, PrefabAssets().Contains(t.Name + "." + f.Name), depth);
						}
						f.SetValue(target, items);
					}
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
					{
						// a list of objects gets blank elements as an array does, each in a blank item of its own as a prefab's list items stand
						Type et = ft.GetGenericArguments()[0];
						IList items = (IList)Activator.CreateInstance(ft);
						int length;
						if (!prefabLengths.TryGetValue(t.Name + "." + f.Name, out length))
						{
							length = PlaceholderArrayLength;
						}
						if (depth + 1 < PlaceholderDepth && (et == typeof(GameObject) || (typeof(Component).IsAssignableFrom(et) && !et.IsAbstract)))
						{
							for (int i = 0; i < length; i++)
							{
								GameObject holder = GameObject.Placeholder(f.Name + i, false, depth + 1);
								holder.isAsset = isAsset;
								holder.transform.SetParentQuiet(parent);
								GameObject child = GameObject.Placeholder(f.Name, false, depth + 2);
								child.isAsset = isAsset;
								child.transform.SetParentQuiet(holder.transform);
								items.Add(et == typeof(GameObject) ? (object)child : child.GetComponent(et));
							}
						}
						else if (depth < PlaceholderDepth && IsFillable(et))
						{
							// a list of settings gets as many blank ones
							for (int i = 0; i < length; i++)
							{
								object value = Activator.CreateInstance(et);
								Fill(value, et, parent, isAsset, depth + 1);
								items.Add(value);
							}
						}
						f.SetValue(target, items);
					}
					else if (prefabOwn.Contains(t.Name + "." + f.Name))
					{
						f.SetValue(target, parent.gameObject.GetComponent(ft) ?? parent.gameObject.AddComponent(ft));
					}
					else if (typeof(Component).IsAssignableFrom(ft) && ft.Assembly != typeof(Engine).Assembly && Enclosing(parent, ft, target) != null)
					{
						// a prefab's reference back to the game's own view that holds this part
						f.SetValue(target, Enclosing(parent, ft, target));
					}
					else if (prefabEnclosedOnly.Contains(t.Name + "." + f.Name))
					{
						continue;
					}
					// past the depth a part's own widgets still come (they hold no parts of their own)
					else if ((depth < PlaceholderDepth || ft.Assembly == typeof(Engine).Assembly) && (ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && Concrete(ft) != null)))
					{
						string name;
						GameObject child = GameObject.Placeholder(prefabNames.TryGetValue(t.Name + "." + f.Name, out name) ? name : f.Name, false, depth + 1);
						child.SetActive(!prefabHidden.Contains(t.Name + "." + f.Name));
						bool asset = PrefabAssets().Contains(t.Name + "." + f.Name);
						child.isAsset = isAsset || asset;
						child.transform.SetParentQuiet(parent);
						Vector3 place;
						if (prefabPlaces.TryGetValue(t.Name + "." + f.Name, out place))
						{
							child.transform.localPosition = place;
						}
						if (prefabHeld.Contains(t.Name + "." + f.Name))
						{
							GameObject holder = GameObject.Placeholder(f.Name + "Root", false, depth + 1);
							holder.isAsset = isAsset;
							holder.transform.SetParentQuiet(parent);
							child.transform.SetParentQuiet(holder.transform);
						}
						f.SetValue(target, ft == typeof(GameObject) ? (object)child : child.GetComponent(Concrete(ft)));
						string function;
						if (prefabReceivers.TryGetValue(t.Name + "." + f.Name, out function))
						{
							ft.GetField("eventReceiver").SetValue(f.GetValue(target), parent.gameObject);
							if (function != null)
							{
								ft.GetField("functionName").SetValue(f.GetValue(target), function);
							}
						}
						KeyValuePair<string, object> setting;
						if (prefabSettings.TryGetValue(t.Name + "." + f.Name, out setting))
						{
							ft.GetProperty(setting.Key).SetValue(f.GetValue(target), setting.Value);
						}
						if (asset)
						{
							// a prefab that a field holds is no child of the object that holds it (its kind was told by where it stands)
							child.transform.SetParentQuiet(null);
						}
					}
					else if (depth < PlaceholderDepth && IsFillable(ft))
					{
						object value = Activator.CreateInstance(ft);
						f.SetValue(target, value);
						Fill(value, ft, parent, isAsset, depth + 1);
					}
				}
				foreach (KeyValuePair<string, string> input in prefabInputLabels)
				{
					// an input that shows its text on a label of the view, wherever the view declares the label
					FieldInfo field = input.Key.StartsWith(t.Name + ".", StringComparison.Ordinal) ? t.GetField(input.Key.Substring(t.Name.Length + 1)) : null;
					if (field != null && field.GetValue(target) != null)
					{
						field.FieldType.GetField("label").SetValue(field.GetValue(target), t.GetField(input.Value).GetValue(target));
					}
				}
			}
		}

		/** Each slot of the array gets a blank child named after the field and its index (prefabs: a blank asset each, no child). */
		static void FillSlots(Array items, Type et, string name, Transform parent, bool isAsset, bool assets, int depth)
		{
			for (int i = 0; i < items.Length; i++)
			{
				GameObject child = GameObject.Placeholder(name + i, false, depth + 1);
				child.isAsset = isAsset || assets;
				child.transform.SetParentQuiet(parent);
				string kind;
				items.SetValue(et == typeof(GameObject) ? (object)child : child.GetComponent(prefabKinds.TryGetValue(parent.name + "/" + name + i, out kind) ? et.Assembly.GetType(kind) : Concrete(et)), i);
				if (assets)
				{
					child.transform.SetParentQuiet(null);
				}
			}
		}

		/** The component of the type on the object or one above it, other than the one filled, without making one. */
		static Component Enclosing(Transform t, Type type, object self)
		{
			for (; t != null; t = t.parent)
			{
				Component c = t.gameObject.components.Find(k => k != self && type.IsInstanceOfType(k));
				if (c != null)
				{
					return c;
				}
			}
			return null;
		}

		/** A [Serializable] class of the game's that a prefab holds filled in. */
		static bool IsFillable(Type ft)
		{
			return ft.IsClass && !ft.IsAbstract && ft.IsSerializable && ft != typeof(string) && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null;
		}

		/** SendMessage: calls the method on every MonoBehaviour of the object that has it. */
		internal static bool Message(GameObject go, string method, object value)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour && Find(c.GetType(), method) != null)
				{
					received = true;
					Invoke(c, method, value);
				}
			}
			return received;
		}

		internal static object Call(Component c, string method)
		{
			return Find(c.GetType(), method) == null ? null : Invoke(c, method, null);
		}

		internal static object Invoke(Component c, string method, object value)
		{
			MethodInfo m = Find(c.GetType(), method, value != null);
			if (m == null)
			{
				Debug.LogError("No method " + method + " on " + c.GetType().Name);
				return null;
			}
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length > 0 && value is string && ps[0].ParameterType.IsPrimitive)
			{
				// a typed argument (e.g. a checkbox's "true") reaches a method taking a bool or a number
				value = Convert.ChangeType(value, ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
			}
			object[] args = ps.Length == 0 ? null : new object[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try
			{
				return m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		/** The method of that name taking at most one argument; of two overloads, the one that takes an argument only when there is one (as Invoke calls the one without). */
		static MethodInfo Find(Type type, string method, bool withValue = false)
		{
			string key = type.FullName + ":" + method + ":" + withValue;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
				{
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (mi.Name == method && mi.GetParameters().Length <= 1 && !mi.IsGenericMethod)
						{
							m = m ?? mi;
							if ((mi.GetParameters().Length == 1) == withValue)
							{
								m = mi;
								break;
							}
						}
					}
				}
				methods[key] = m;
			}
			return m;
		}
	}

	public static partial class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float smoothDeltaTime
		{
			get { return deltaTime; }
		}

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			realtimeSinceStartup += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}
	}

	public class YieldInstruction
	{
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class WaitForFixedUpdate : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public void Reset()
		{
		}
	}

	/** A running coroutine: a stack of enumerators, each step run when what it waits for is over. */
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal string methodName;
		internal bool done;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waiting;
		float until;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			stack.Push(routine);
		}

		internal void Stop()
		{
			done = true;
			owner.coroutines.Remove(this);
		}

		bool Waiting()
		{
			if (waiting is WaitForSeconds)
			{
				return Time.time < until;
			}
			if (waiting is Coroutine)
			{
				return !((Coroutine)waiting).done;
			}
			if (waiting is CustomYieldInstruction)
			{
				return ((CustomYieldInstruction)waiting).keepWaiting;
			}
			if (waiting is AsyncOperation)
			{
				return !((AsyncOperation)waiting).isDone;
			}
			return false;
		}

		internal void Advance()
		{
			if (done || Waiting())
			{
				return;
			}
			waiting = null;
			while (!done && stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (!more)
				{
					stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator && !(y is CustomYieldInstruction))
				{
					stack.Push((IEnumerator)y);
					continue;
				}
				waiting = y;
				if (y is WaitForSeconds)
				{
					until = Time.time + ((WaitForSeconds)y).seconds;
				}
				if (!Waiting() && (y is Coroutine || y is CustomYieldInstruction || y is AsyncOperation))
				{
					continue;
				}
				return;
			}
			Stop();
		}
	}

	public partial class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; } = true;
		public float progress { get; internal set; } = 1f;
	}
}
