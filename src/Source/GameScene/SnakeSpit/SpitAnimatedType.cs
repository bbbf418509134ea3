namespace PhoenixForce.Source.GameScene.SnakeSpit
{
    // graphic ids of a Spit: the two colours that merge when they meet
    public enum SpitAnimatedType
    {
        /// <summary>
        /// SpitFactory merges two spits only when these ids differ.
        /// </summary>
        Inter = 0,
        Retard = 1
    }
}
