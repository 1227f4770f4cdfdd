namespace TutorialShip.UI
{
    /// <summary>
    /// Место на экране для отображения подсказки
    /// </summary>
    public enum PlaceScreen
    {
        /// <summary>
        /// TipsNote handles only LeftDownAngle and Center; every other value draws at the left top
        /// spot.
        /// </summary>
        LeftTopAngle = 0,
        RightTopAnle = 1,
        LeftDownAngle = 2,
        RightDownAngle = 3,
        Top = 4,
        Down = 5,
        Center = 6,
    }
}
