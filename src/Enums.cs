/// <summary>
/// 移动类型
/// </summary>
public enum MoveType
{
    left,
    right,
    up,
    down,
    rotateRight,//右旋转
    rotateLeft,//左旋转
    leftRight, // 只能x轴方向 

    press, //下压
    LeftUpToRightDown,//左上方向右下                                              
    RightUpToLeftDown//右上方向左下
}


/// <summary>
/// 教学提示 方向类型
/// </summary>
public enum TipsDirectionType
{
    upDown,// 告诉玩家是上下移动
    leftRight,// 告诉玩家是左右移动
    up,
    down,
    left,
    right,
    rotate, // 表示可以旋转
    free,//表示可以自由移动
}

/// <summary>
/// 移动方向
/// </summary>
public enum MoveDirection
{
    leftRight, // 让物体左右移动
    UpDown //让物体上下移动
}

/// <summary>
/// 完成的方向
/// </summary>
public enum FinishedDirection
{
    moveUp,
    moveDown,
    moveLeft,
    moveRight,
    star
}
