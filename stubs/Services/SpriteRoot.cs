// Stands in for SpriteRoot and CSpriteFrame, types of an outside sprite library that ISpriteMesh
// and ISpriteAggregator name and no script calls; empty declarations are all they need.

public class SpriteRoot
{
}

public class CSpriteFrame
{
}
