/*
 * Base for effect-only actions, registered with InvalidID and ActionType.Effect.
 */
using System;
using UnityEngine;
using MinoType;

namespace DungeonPlayScene
{
    public class EffectActionBase : Action
    {
        public EffectActionBase() : base(Game.Defines.InvalidID, ActionType.Effect)
        {
        }
    }
}
