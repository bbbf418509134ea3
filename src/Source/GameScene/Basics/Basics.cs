namespace PhoenixForce.Source.GameScene.Basics
{
}
