/*
 * Lets the player pick job and rarity filters with toggles and hands them to the decomposition
 * controller for a bulk decomposition. Start wires every toggle and both buttons to their
 * handlers. OpenByScene resets all toggles and both selection lists each time the window opens.
 * Each toggle change adds or removes one code in selectedJobId or selectedRare and then recomputes
 * whether confirm is enabled. Confirm passes both lists to the controller through a method a
 * subclass can override.
 */
using Packet;
using System.Collections.Generic;
using UnityEngine;

public class GroupDecompositeEquipWindow : FrontView
{
    [SerializeField]
    private UIButton closeButton;
    [SerializeField]
    private UIButton confirmButton;
    [SerializeField]
    private UIToggle toggleSword;
    [SerializeField]
    private UIToggle toggleShoot;
    [SerializeField]
    private UIToggle toggleMagic;
    [SerializeField]
    private UIToggle toggleOrange;
    [SerializeField]
    private UIToggle togglePink;
    [SerializeField]
    private UIToggle togglePurple;
    [SerializeField]
    private UIToggle toggleBlue;
    [SerializeField]
    private UIToggle toggleGreen;
    [SerializeField]
    private UIToggle toggleWhite;
    [SerializeField]
    private EquipDecompositeController equipDecompositeController;

    /// <summary>
    /// Job codes of the checked job toggles: sword 1, shoot 2, magic 3, in the order they were
    /// checked.
    /// </summary>
    protected List<int> selectedJobId = new List<int>();
    /// <summary>
    /// Rarity codes of the checked rarity toggles, from white 1 up to orange 6.
    /// </summary>
    protected List<int> selectedRare = new List<int>();

    void Start()
    {
        // EventDelegate.Set replaces any handlers already on the event, so all three job toggles
        // share OnToggleJob, which tells them apart through UIToggle.current.
        EventDelegate.Set(this.toggleSword.onChange, OnToggleJob);
        EventDelegate.Set(this.toggleShoot.onChange, OnToggleJob);
        EventDelegate.Set(this.toggleMagic.onChange, OnToggleJob);
        EventDelegate.Set(this.toggleOrange.onChange, OnToggleRare);
        EventDelegate.Set(this.togglePink.onChange, OnToggleRare);
        EventDelegate.Set(this.togglePurple.onChange, OnToggleRare);
        EventDelegate.Set(this.toggleBlue.onChange, OnToggleRare);
        EventDelegate.Set(this.toggleGreen.onChange, OnToggleRare);
        EventDelegate.Set(this.toggleWhite.onChange, OnToggleRare);
        EventDelegate.Set(this.confirmButton.onClick, OnConfirmButtonClicked);
        EventDelegate.Set(this.closeButton.onClick, OnCloseButtonClicked);
    }

    public void OpenByScene()
    {
        this.Open(null);
        // Resetting the toggles can fire their change handlers, so the lists are cleared after the
        // resets and end up empty whatever those handlers did.
        this.toggleSword.value = false;
        this.toggleShoot.value = false;
        this.toggleMagic.value = false;
        this.toggleOrange.value = false;
        this.togglePink.value = false;
        this.togglePurple.value = false;
        this.toggleBlue.value = false;
        this.toggleGreen.value = false;
        this.toggleWhite.value = false;
        // Every toggle is now off, so this disables confirm.
        this.UpdateConfirmButton();
        this.selectedJobId.Clear();
        this.selectedRare.Clear();
    }

    void OnToggleJob()
    {
        // Adds the code when the toggle has just turned on and removes it when it has turned off;
        // removing a code that is not in the list changes nothing.
        System.Action<UIToggle, int> action = (toggle_, jobType_) =>
        {
            if (toggle_.value)
            {
                this.selectedJobId.Add(jobType_);
            }
            else
            {
                this.selectedJobId.Remove(jobType_);
            }
        };

        // UIToggle.current is the toggle whose change is being reported; a toggle not matched here
        // changes no list but still refreshes the button.
        if(UIToggle.current == this.toggleSword)
        {
            action.Invoke(this.toggleSword, 1);
        }
        else if(UIToggle.current == this.toggleShoot)
        {
            action.Invoke(this.toggleShoot, 2);
        }
        else if(UIToggle.current == this.toggleMagic)
        {
            action.Invoke(this.toggleMagic, 3);
        }
        this.UpdateConfirmButton();
    }

    void OnToggleRare()
    {
        System.Action<UIToggle, int> action = (toggle_, rare_) =>
        {
            if (toggle_.value)
            {
                this.selectedRare.Add(rare_);
            }
            else
            {
                this.selectedRare.Remove(rare_);
            }
        };

        // Rarity codes run downward from orange 6 to white 1; for example, checking purple and
        // then blue leaves selectedRare as [4, 3].
        if(UIToggle.current == this.toggleOrange)
        {
            action.Invoke(this.toggleOrange, 6);
        }
        else if(UIToggle.current == this.togglePink)
        {
            action.Invoke(this.togglePink, 5);
        }
        else if(UIToggle.current == this.togglePurple)
        {
            action.Invoke(this.togglePurple, 4);
        }
        else if(UIToggle.current == this.toggleBlue)
        {
            action.Invoke(this.toggleBlue, 3);
        }
        else if(UIToggle.current == this.toggleGreen)
        {
            action.Invoke(this.toggleGreen, 2);
        }
        else if(UIToggle.current == this.toggleWhite)
        {
            action.Invoke(this.toggleWhite, 1);
        }
        this.UpdateConfirmButton();
    }

    void UpdateConfirmButton()
    {
        // The button state comes from the toggles themselves rather than the lists, so confirm is
        // enabled as soon as any one filter is checked.
        if(this.toggleSword.value || this.toggleShoot.value || this.toggleMagic.value
            || this.toggleOrange.value || this.togglePink.value || this.togglePurple.value
            || this.toggleBlue.value || this.toggleGreen.value || this.toggleWhite.value)
        {
            this.confirmButton.isEnabled = true;
        }
        else
        {
            this.confirmButton.isEnabled = false;
        }
    }

    void OnConfirmButtonClicked()
    {
        // This checks the lists, not the toggles, so nothing is sent while no code has been
        // recorded, even if the button is enabled.
        if(this.selectedJobId.Count > 0 || this.selectedRare.Count > 0)
        {
            this.DoGroupDecomposite();
        }
    }

    /// <summary>
    /// Virtual so a subclass can send the same selections elsewhere; the base passes the window's
    /// own list objects to the controller.
    /// </summary>
    protected virtual void DoGroupDecomposite()
    {
        this.equipDecompositeController.DoGroupDecomposite(this.selectedJobId, this.selectedRare);
    }

    void OnCloseButtonClicked()
    {
        base.OnClose();
    }
}
