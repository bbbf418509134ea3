namespace PhoenixForce.Source.GameScene.FinalBosses
{
}
