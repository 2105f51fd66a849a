/*
 * Drives the spire rooms screen, made of a room-type group and a grid of room slots. Awake fills
 * the static allowed and disabled room lists, builds the map from room type to the form that opens
 * it, and subscribes to logic commands. Magic score, build and essence commands refresh both
 * groups. Clicking a built slot or a built room type opens its form. Clicking an empty slot opens
 * a picker with unbuilt allowed rooms plus disabled ones, showing cost and availability. A choice
 * then goes through a build confirmation to a delayed build call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LogicEngine;
using static VALSAFEN.GM;
using VALSAFEN.UI;
using UnityEngine;

public class UISpireForm : UIForm
{
    /// <summary>
    /// Static and reassigned in every Awake, so all instances share the latest list; only these
    /// types pass the BuildRoom check.
    /// </summary>
    public static List<RoomType> _allowedRooms = new List<RoomType>();

    /// <summary>
    /// None of these appear in _allowedRooms, so they are shown in the picker and type group but
    /// BuildRoom always rejects them.
    /// </summary>
    public static List<RoomType> _disabledRooms = new List<RoomType>();

    private static Dictionary<RoomType, Type> _roomFormsDict = null;

    /// <summary>
    /// Built lazily so static callers get the map even before any form has run Awake.
    /// </summary>
    public static Dictionary<RoomType, Type> RoomFormsDict
    {
        get
        {
            if (_roomFormsDict == null)
            {
                InitRoomsFormDict();
            }

            return _roomFormsDict;
        }
    }

    public GameObject FocusObject;

    public UIRoomSlotGroup RoomSlotGroup;
    public UIRoomTypeGroup RoomTypeGroup;

    public override void Awake()
    {
        base.Awake();
        _allowedRooms = new List<RoomType>
        {
            GameData.Rooms_Obj.Beacon,
            GameData.Rooms_Obj.Portal,
            GameData.Rooms_Obj.AltarOfRestoration,
            GameData.Rooms_Obj.Scriptorium,
            GameData.Rooms_Obj.Orangerie,
            GameData.Rooms_Obj.CavernOfResurrection,
        };

        _disabledRooms = new List<RoomType>
        {
            GameData.Rooms_Obj.SlumberChamber,
            GameData.Rooms_Obj.Workshop,
            GameData.Rooms_Obj.AlchemicLab,
            GameData.Rooms_Obj.ScribeCorner,
        };

        if (_roomFormsDict == null)
        {
            InitRoomsFormDict();
        }

        LogicEngine.GameLogic.OnCommandExecute += OnCommandExecute;

        if (RoomTypeGroup != null)
        {
            RoomTypeGroup.OnClickItem += OnClickRoom;
        }

        if (RoomSlotGroup != null)
        {
            RoomSlotGroup.OnClickItem += (RoomSlot roomSlot) => OnClickSlot(roomSlot);
        }
    }

    private static void InitRoomsFormDict()
    {
        _roomFormsDict = new Dictionary<RoomType, Type>
        {
            { GameData.Rooms_Obj.Portal, typeof(UICampaignForm) },
            { GameData.Rooms_Obj.Beacon, typeof(UIBeaconRoom) },
            { GameData.Rooms_Obj.Orangerie, typeof(UIOrangerieRoom) },
            { GameData.Rooms_Obj.Scriptorium, typeof(UIScriptoriumRoom) },
            { GameData.Rooms_Obj.LivingQuarters, typeof(UIBarracksRoom) },
            { GameData.Rooms_Obj.SlumberChamber, typeof(UISlumberChamberRoom) },
            { GameData.Rooms_Obj.AltarOfRestoration, typeof(UIAltarOfRestorationRoom) },
            { GameData.Rooms_Obj.CavernOfResurrection, typeof(UICavernOfResurrectionRoom) },
        };
    }

    private void Start()
    {
        // Each slot's embedded room-type view opens the room type stored on that slot's data.
        RoomSlotGroup?.ViewsList.ForEach(view =>
        {
            (view as UIRoomSlotView).RoomTypeView.OnClick += () => OpenRoom(view.Data.RoomType);
        });
    }

    private void OnClickSlot(RoomSlot roomSlot)
    {
        // An occupied slot opens its room instead of offering a build.
        if (roomSlot.Room != null)
        {
            OpenRoom(roomSlot.RoomType);
            return;
        }

        // For example, with Beacon and Portal built, the picker lists the other four allowed rooms
        // followed by the four disabled ones.
        List<RoomType> allowedRooms = new List<RoomType>(_allowedRooms.Where(type => !type.IsBuilt()));
        allowedRooms.AddRange(_disabledRooms);

        UISelectRoomForm roomSelectForm = UIManager.CreateForm<UISelectRoomForm>();
        roomSelectForm?.Show(allowedRooms, (RoomType roomType) => OnRoomTypeSelect(roomType, roomSlot.Pos));
        roomSelectForm?.RoomTypeGroup?.ViewsList.ForEach(view =>
        {
            UIRoomTypeView roomTypeView = (UIRoomTypeView)view;
            // The cost depends on both the room type and the slot position.
            int cost = SM.Game.Spire.GetRoomCost(view.Data, roomSlot.Pos);
            roomTypeView?.Cost?.SetData(cost);
            roomTypeView?.Cost?.SetVisible(!_disabledRooms.Contains(view.Data));
            // A disabled room is unavailable whatever it costs and hides its cost label; an
            // allowed room is unavailable when the spire cannot pay.
            roomTypeView?.SetAvailable(!_disabledRooms.Contains(view.Data) && SM.Game.Spire.CanPay(cost));
            if (roomTypeView == null)
            {
                return;
            }

            // Shown whenever the cost cannot be paid, disabled rooms included.
            roomTypeView.CanNotPay?.SetVisible(!SM.Game.Spire.CanPay(cost));
        });
    }

    private void OnRoomTypeSelect(RoomType roomType, DoubleInt pos)
    {
        BuildRoom(roomType, pos);
    }

    public override void Destroy()
    {
        base.Destroy();
        LogicEngine.GameLogic.OnCommandExecute -= OnCommandExecute;
    }

    /// <summary>
    /// Three separate checks, each refreshing; a command that matches none leaves the screen
    /// unchanged.
    /// </summary>
    private void OnCommandExecute(ICommand command)
    {
        if (command is Cards.ChangeMagicScoreCommand)
        {
            Refresh();
        }

        if (command is Cards.BuildRoomCommand)
        {
            Refresh();
        }

        if (command is Cards.ChangeEssenceCommand)
        {
            Refresh();
        }
    }

    /// <summary>
    /// Slot data are taken back from the views and each slot updates its room before the slot views
    /// redraw, so a newly built room appears in its slot.
    /// </summary>
    private void Refresh()
    {
        RoomTypeGroup?.Refresh();
        RoomSlotGroup?.SetDataListFromViews();
        RoomSlotGroup?.DataList?.ForEach(slot =>
        {
            slot?.UpdateRoom();
        });
        RoomSlotGroup?.Refresh();
    }

    public override void Show(RectTransform parent = null)
    {
        base.Show(parent);
        CreateRooms();
    }

    private void CreateRooms()
    {
        if (RoomTypeGroup != null)
        {
            // Allowed rooms come first, then disabled ones, each type once.
            RoomTypeGroup.CreateGroup(_allowedRooms.Union(_disabledRooms).Distinct().ToList());
            RoomTypeGroup.ViewsList.ForEach(view =>
            {
                UIRoomTypeView typeView = view as UIRoomTypeView;
                // Any UIRoomView on the same object receives the spire's room for this type.
                view.GetComponent<UIRoomView>()?.SetData(SM.Game.Spire.GetRoom(view.Data));
                if (typeView == null)
                {
                    return;
                }

                typeView.SetRoomDisabled(_disabledRooms.Contains(view.Data));
            });
        }
    }

    private void OnClickRoom(RoomType roomType)
    {
        if (roomType.IsBuilt())
        {
            OpenRoom(roomType);
        }
    }

    private void BuildRoom(RoomType roomType, DoubleInt pos)
    {
        // Disabled or unknown types, and positions the spire rejects, produce no dialog at all.
        if (!_allowedRooms.Contains(roomType))
        {
            return;
        }

        if (!SM.Game.Spire.CanBuildRoom(roomType, pos))
        {
            return;
        }

        UIRoomTypeBuildConfirmationForm confirmForm = UIManager.CreateForm<UIRoomTypeBuildConfirmationForm>();
        // OK schedules the build 0.2 seconds later; the resulting build command then triggers
        // Refresh through OnCommandExecute.
        confirmForm?.Show(new ModalDialogData()
        {
            TitleTagID = 2842272848244455140,
            DescriptionTagID = 2755674277080476525,
            OnCancel = () => { confirmForm?.Hide(); },
            OnOK = () => { DG.Tweening.DOVirtual.DelayedCall(0.2f, () => SM.Game.Spire.BuildRoom(roomType, pos)); },
        });
        confirmForm?.SetData(roomType);
    }

    private void OpenRoom(RoomType roomType)
    {
        // Null room types, such as those from slot views without a room type, are ignored.
        if (roomType == null)
        {
            return;
        }

        UIManager.CreateForm(_roomFormsDict[roomType])?.Show();
    }
}
