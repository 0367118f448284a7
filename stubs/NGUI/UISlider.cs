// Stands in for NGUI's UISlider: a progress bar the player drags.
public class UISlider : UIProgressBar { }
