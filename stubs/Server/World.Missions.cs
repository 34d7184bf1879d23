// Stand-in for the game server's missions: three slots (daily, primary, secondary), each offering
// a mission that is started, counted by the player's launches and harvests, collected for a reward
// of one to three stars by time taken, skipped or aborted.
using System;
using System.Linq;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace Zennorio.Server
{
    internal sealed partial class World
    {
        private static MissionParams Mission(MissionParamEnum type, string title, string description, MissionActionEnum action, MissionTargetEnum target, int count, int level, PlayerRewardTypeEnum reward, int quantity) => new MissionParams
        {
            MissionType = type,
            Title = title,
            Description = description,
            IsEnabled = true,
            LevelRequirement = level,
            RelatedCommand = action == MissionActionEnum.Harvest ? MissionCommandEnum.Forts : MissionCommandEnum.Launch,
            ActionEnum = action,
            TargetEnum = target,
            TargetCount = count,
            OneStarReward = reward,
            OneStarRewardQty = quantity,
            TwoStarTimeSpanMinutes = 120,
            TwoStarReward = reward,
            TwoStarRewardQty = quantity * 2,
            ThreeStarTimeSpanMinutes = 30,
            ThreeStarReward = reward,
            ThreeStarRewardQty = quantity * 3,
        };

        /// <summary>The missions each slot offers, in turn.</summary>
        private static readonly MissionParams[][] MissionPool =
        {
            new[]
            {
                Mission(MissionParamEnum.Deploy20, "Daily deployments", "Launch 5 formations", MissionActionEnum.Deploy, MissionTargetEnum.Deployments, 5, 1, PlayerRewardTypeEnum.Qredits, 500),
                Mission(MissionParamEnum.Kill20k, "Daily demolition", "Destroy 500 enemy bots", MissionActionEnum.Destroy, MissionTargetEnum.Bots, 500, 1, PlayerRewardTypeEnum.Qredits, 500),
            },
            new[]
            {
                Mission(MissionParamEnum.TakeLead10Zones, "Take the lead", "Lead 2 zones", MissionActionEnum.Lead, MissionTargetEnum.Zones, 2, 1, PlayerRewardTypeEnum.Cubes, 1),
                Mission(MissionParamEnum.Deploy50Zones, "Wide front", "Launch 20 formations", MissionActionEnum.Deploy, MissionTargetEnum.Deployments, 20, 2, PlayerRewardTypeEnum.Cubes, 1),
            },
            new[]
            {
                Mission(MissionParamEnum.Harvest50k, "Supply run", "Harvest 1,000 qredits", MissionActionEnum.Harvest, MissionTargetEnum.Qredits, 1000, 1, PlayerRewardTypeEnum.Qredits, 750),
                Mission(MissionParamEnum.Capture25ZonesWithNanomissle, "Flag planter", "Capture a zone", MissionActionEnum.Capture, MissionTargetEnum.Zones, 1, 2, PlayerRewardTypeEnum.Qredits, 1000),
            },
        };

        internal void AssignMissions(Account account)
        {
            for (int slot = 0; slot < 3; slot++)
            {
                Offer(account, slot, 0);
            }
        }

        private void Offer(Account account, int slot, int poolIndex)
        {
            MissionSlot mission = account.Missions[slot];
            mission.Parameters = MissionPool[slot][poolIndex % MissionPool[slot].Length];
            // The daily mission runs from the moment it is offered: the client has no start for it
            // (MissionPanel shows the daily slot only while Active or CompletePendingDebrief).
            mission.State = slot == 0 ? MissionStateEnum.Active : MissionStateEnum.New;
            mission.StartUtc = slot == 0 ? DateTime.UtcNow : (DateTime?)null;
            mission.EndUtc = null;
            mission.Count = 0;
        }

        private void OfferNext(Account account, int slot, TimeSpan wait)
        {
            MissionSlot mission = account.Missions[slot];
            int index = Array.IndexOf(MissionPool[slot], mission.Parameters);
            Offer(account, slot, index + 1);
            mission.NextAvailableUtc = DateTime.UtcNow.Add(wait);
            if (mission.State == MissionStateEnum.Active)
            {
                mission.StartUtc = mission.NextAvailableUtc;
            }
        }

        /// <summary>Counts an action towards the active missions that track it.</summary>
        internal void CountMission(Account account, MissionActionEnum action, int amount)
        {
            foreach (MissionSlot mission in account.Missions)
            {
                if (mission.State != MissionStateEnum.Active || mission.Parameters.ActionEnum != action || DateTime.UtcNow < mission.NextAvailableUtc)
                {
                    continue;
                }
                mission.Count += amount;
                if (mission.Count >= mission.Parameters.TargetCount)
                {
                    mission.Count = (int)mission.Parameters.TargetCount;
                    mission.State = MissionStateEnum.CompletePendingDebrief;
                    mission.EndUtc = DateTime.UtcNow;
                }
            }
        }

        private MissionRecord Record(Account account, MissionSlot mission)
        {
            if (mission.Parameters == null || DateTime.UtcNow < mission.NextAvailableUtc)
            {
                return null;
            }
            return new MissionRecord
            {
                PlayerId = account.PlayerId,
                Parameters = mission.Parameters,
                MissionState = mission.State,
                StartDateUtc = Wire.Utc(mission.StartUtc),
                EndDateUtc = Wire.Utc(mission.EndUtc),
                CurrentCount = mission.Count,
            };
        }

        private int MinutesUntilAvailable(MissionSlot mission) => Math.Max(0, (int)Math.Ceiling((mission.NextAvailableUtc - DateTime.UtcNow).TotalMinutes));

        internal MissionResponse Missions(Account account) => new MissionResponse
        {
            MissionSummary = new MissionSummary
            {
                DailyMission = Record(account, account.Missions[0]),
                PrimaryMission = Record(account, account.Missions[1]),
                SecondaryMission = Record(account, account.Missions[2]),
                DailyMinutesUntilNextMissionAvailable = MinutesUntilAvailable(account.Missions[0]),
                PrimaryMinutesUntilNextMissionAvailable = MinutesUntilAvailable(account.Missions[1]),
                SecondaryMinutesUntilNextMissionAvailable = MinutesUntilAvailable(account.Missions[2]),
            },
        };

        /// <summary>
        /// The slot a mission call names (1 daily, 2 primary, 3 secondary); without one, the only
        /// slot in the wanted state. Null when it cannot be told.
        /// </summary>
        private int? Slot(Account account, int? slot, Func<MissionSlot, bool> wanted)
        {
            if (slot.HasValue)
            {
                return slot >= 1 && slot <= 3 ? slot - 1 : null;
            }
            int[] candidates = Enumerable.Range(0, 3).Where(i => DateTime.UtcNow >= account.Missions[i].NextAvailableUtc && wanted(account.Missions[i])).ToArray();
            return candidates.Length == 1 ? candidates[0] : null;
        }

        internal MissionResponse StartMission(Account account, int? slotId)
        {
            int? slot = Slot(account, slotId, m => m.State == MissionStateEnum.New);
            if (slot == null)
            {
                return Missions(account).Fail(ResultCodes.ItemNotFound, "Which mission?");
            }
            MissionSlot mission = account.Missions[slot.Value];
            if (mission.State != MissionStateEnum.New || DateTime.UtcNow < mission.NextAvailableUtc)
            {
                return Missions(account).Fail(ResultCodes.FeatureDisabled, mission.State == MissionStateEnum.Active ? "That mission is running already." : "That mission cannot be started now.");
            }
            if (LevelOf(account.Xp) < mission.Parameters.LevelRequirement)
            {
                return Missions(account).Fail(ResultCodes.NotHighEnoughLevelToPurchase, "That mission needs level " + mission.Parameters.LevelRequirement + ".");
            }
            mission.State = MissionStateEnum.Active;
            mission.StartUtc = DateTime.UtcNow;
            return Missions(account).Info(ResultCodes.GenericSuccess, "Mission started.");
        }

        internal MissionResponse SkipMission(Account account, int? slotId)
        {
            int? slot = Slot(account, slotId, m => m.State == MissionStateEnum.New || m.State == MissionStateEnum.Active);
            if (slot == null)
            {
                return Missions(account).Fail(ResultCodes.ItemNotFound, "Which mission?");
            }
            const int cost = 1;
            if (account.Cubes < cost)
            {
                return Missions(account).Fail(ResultCodes.NotEnoughCubes, "Skipping a mission costs a cube.");
            }
            account.Cubes -= cost;
            OfferNext(account, slot.Value, TimeSpan.Zero);
            return Missions(account).Info(ResultCodes.GenericSuccess, "Mission skipped.");
        }

        internal MissionResponse AbortMission(Account account, int? slotId)
        {
            int? slot = Slot(account, slotId, m => m.State == MissionStateEnum.Active);
            if (slot == null || account.Missions[slot.Value].State != MissionStateEnum.Active)
            {
                return Missions(account).Fail(ResultCodes.ItemNotFound, "No active mission there.");
            }
            account.Missions[slot.Value].State = MissionStateEnum.Aborted;
            OfferNext(account, slot.Value, TimeSpan.FromMinutes(slot == 0 ? 60 : 10));
            return Missions(account).Info(ResultCodes.GenericSuccess, "Mission aborted.");
        }

        /// <summary>MissionService.StartMission (".../CompleteMission"): the debrief and its reward.</summary>
        internal MissionResponse CompleteMission(Account account, int? slotId)
        {
            int? slot = Slot(account, slotId, m => m.State == MissionStateEnum.CompletePendingDebrief);
            if (slot == null || account.Missions[slot.Value].State != MissionStateEnum.CompletePendingDebrief)
            {
                return Missions(account).Fail(ResultCodes.ItemNotFound, "No finished mission there.");
            }
            MissionSlot mission = account.Missions[slot.Value];
            MissionParams parameters = mission.Parameters;
            double minutes = ((mission.EndUtc ?? DateTime.UtcNow) - (mission.StartUtc ?? DateTime.UtcNow)).TotalMinutes;
            int stars = minutes <= parameters.ThreeStarTimeSpanMinutes ? 3 : minutes <= parameters.TwoStarTimeSpanMinutes ? 2 : 1;
            int quantity = stars == 3 ? parameters.ThreeStarRewardQty : stars == 2 ? parameters.TwoStarRewardQty : parameters.OneStarRewardQty;
            PlayerRewardTypeEnum reward = stars == 3 ? parameters.ThreeStarReward : stars == 2 ? parameters.TwoStarReward : parameters.OneStarReward;
            var dto = new MissionRewardDto
            {
                MissionId = slot.Value + 1,
                Title = parameters.Title,
                Message = stars + (stars == 1 ? " star" : " stars") + " for " + parameters.Title + ".",
                MissionActionId = (int)parameters.ActionEnum,
                Stars = stars,
                IsDaily = slot == 0,
            };
            if (reward == PlayerRewardTypeEnum.Cubes)
            {
                account.Cubes += quantity;
                dto.CubesAwarded = quantity;
            }
            else
            {
                account.Qredits += quantity;
                dto.QreditsAwarded = quantity;
            }
            mission.State = stars == 3 ? MissionStateEnum.Complete3Star : stars == 2 ? MissionStateEnum.Complete2Star : MissionStateEnum.Complete1Star;
            // The daily slot offers its next mission tomorrow (UTC); the others at once.
            OfferNext(account, slot.Value, slot == 0 ? DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow : TimeSpan.Zero);
            MissionResponse response = Missions(account);
            response.MissionReward = dto;
            return response.Award(ResultCodes.GenericSuccess, dto.Message);
        }

        /// <summary>MissionService.GetCurrentMissions (".../UnlockMission"): a waiting slot opens now for a cube.</summary>
        internal MissionResponse UnlockMission(Account account)
        {
            int slot = Array.FindIndex(account.Missions, m => DateTime.UtcNow < m.NextAvailableUtc);
            if (slot < 0)
            {
                return Missions(account).Fail(ResultCodes.ItemNotFound, "No mission is waiting.");
            }
            if (account.Cubes < 1)
            {
                return Missions(account).Fail(ResultCodes.NotEnoughCubes, "Unlocking a mission costs a cube.");
            }
            account.Cubes -= 1;
            account.Missions[slot].NextAvailableUtc = DateTime.UtcNow;
            return Missions(account).Info(ResultCodes.GenericSuccess, "Mission unlocked.");
        }
    }
}
