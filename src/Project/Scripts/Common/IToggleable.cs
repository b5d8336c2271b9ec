namespace Project.Scripts.Common
{
    // Something a lever or glowstick switches on and off.
    public interface IToggleable
    {
        void toggle();
    }
}
