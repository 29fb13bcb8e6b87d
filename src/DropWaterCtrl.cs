/// <summary>
/// 浇水：水滴拖到土坑上，完成后通知 PotatoesMgr
/// </summary>
public class DropWaterCtrl : ItemCtrlBase
{
    protected override void FinishOne()
    {
        base.FinishOne();
        MessageCenter.DispatchMessage("FinishOne", new MessageEntity("DropWater"));
    }
}
