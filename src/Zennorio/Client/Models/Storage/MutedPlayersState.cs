/*
 * Keeps muted players as tuples of an int and a string; the list itself starts null.
 */
using System;
using System.Collections.Generic;

using Zennorio.Client.Enums;
namespace Zennorio.Client.Models.Storage
{
    public class MutedPlayersState : StorageModelBase
    {
        public MutedPlayersState() { }


        public List<Tuple<int, string>> MutedPlayers { get; set; }
    }
}
