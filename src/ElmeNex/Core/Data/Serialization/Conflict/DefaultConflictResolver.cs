/*
 * The usual resolution: a side that is not used or has no save loses at once, and so does B when
 * both saves were written by the same install (one save, not a conflict); when two installs wrote
 * them the app may decide (AppResolve), else the user does (UserResolve), which by default picks
 * the side written last.
 */
namespace ElmeNex.Core.Data.Serialization.Conflict
{
    public class DefaultConflictResolver : ConflictResolver
    {
        protected override void Resolve(ConflictData dataA, ConflictData dataB)
        {
            if (!IsUsed(dataB))
            {
                ChooseA();
                return;
            }

            if (!IsUsed(dataA))
            {
                ChooseB();
                return;
            }

            ConflictInfo infoA = LoadInfo(dataA);
            ConflictInfo infoB = LoadInfo(dataB);
            if (infoB.User == null)
            {
                ChooseA();
            }
            else if (infoA.User == null)
            {
                ChooseB();
            }
            else if (infoA.Serializer.ConflictData.InstallId == infoB.Serializer.ConflictData.InstallId)
            {
                ChooseA();
            }
            else
            {
                BetweenInstalls = true;
                if (!AppResolve(infoA, infoB))
                {
                    UserResolve(infoA, infoB);
                }
            }
        }

        protected virtual bool AppResolve(ConflictInfo userA, ConflictInfo userB)
        {
            return false;
        }

        protected virtual void UserResolve(ConflictInfo userA, ConflictInfo userB)
        {
            if (userB.Serializer.ConflictData.LastUpdated > userA.Serializer.ConflictData.LastUpdated)
            {
                ChooseB();
            }
            else
            {
                ChooseA();
            }
        }

        private static bool IsUsed(ConflictData data)
        {
            return data.UseSerializer && !string.IsNullOrEmpty(data.SerializerName);
        }
    }
}
