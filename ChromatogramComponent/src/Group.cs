/*
 * Keeps an ordered list of peak groups for one peak and defines two group kinds. GroupManager
 * treats the list as a stack: LastGroup is the newest entry and PopupGroup removes it, while
 * RemoveTangentPeakGroup clears every tangent group at once. A VerticalPeakGroup reports its span
 * from its first peak's left bottom and its last peak's right bottom, returning -1 when it is
 * empty. A TangentPeakGroup records a parent peak and tests whether other peaks fall inside that
 * parent's bottom range.
 */
using System;
using System.Collections.Generic;

namespace ChromatogramComponent {
    [Serializable()]
    class GroupManager {
        List<PeakGroup> groupList = new List<PeakGroup>();
        Peak ownedPeak = null;
        internal List<PeakGroup> GroupList {
            get { return groupList; }
        }
        internal PeakGroup LastGroup {
            get {
                if (groupList.Count > 0) {
                    return groupList[groupList.Count - 1];
                } else {
                    return null;
                }
            }
        }
        internal GroupManager(Peak ownedPeak) {
            this.ownedPeak = ownedPeak;
        }
        internal void AddGroup(PeakGroup pg) {
            groupList.Add(pg);
        }
        /// <summary>
        /// Does nothing when the list is empty.
        /// </summary>
        internal void PopupGroup() {
            PeakGroup pg = LastGroup;
            if (pg != null) {
                groupList.Remove(pg);
            }
        }
        internal void Clear() {
            groupList.Clear();
        }
        /// <summary>
        /// Filters by runtime type, so groups of any other kind keep their original order.
        /// </summary>
        internal void RemoveTangentPeakGroup() {
            groupList.RemoveAll(g => g is TangentPeakGroup);
        }

    }
    [Serializable()]
    class PeakGroup {
        internal PeakGroup(){}
    }
    [Serializable()]
    class VerticalPeakGroup : PeakGroup {
        internal List<Peak> PeakList = new List<Peak>();
        /// <summary>
        /// Copies the references into a new list, so later changes to the caller's list do not
        /// change this group; the Peak objects themselves are shared.
        /// </summary>
        internal VerticalPeakGroup(List<Peak> peakList){
            peakList.ForEach((p) => PeakList.Add(p));
        }
        internal Peak LeftPeak {
            get {
                if (PeakList.Count > 0) {
                    return PeakList[0];
                } else {
                    return null;
                }
            }
        }
        /// <summary>
        /// Returns -1 when the group holds no peaks.
        /// </summary>
        internal int LeftId {
            get {
                Peak p = LeftPeak;
                return (p != null) ? p.LeftBottom.Id : -1;
            }
        }
        internal int LeftIdChg {
            get {
                Peak p = LeftPeak;
                return (p != null) ? p.LeftBottom.IdChg : -1;
            }
        }
        internal Peak RightPeak {
            get {
                if (PeakList.Count > 0) {
                    return PeakList[PeakList.Count - 1];
                } else {
                    return null;
                }
            }
        }
        internal int RightId {
            get {
                Peak p = RightPeak;
                return (p != null) ? p.RightBottom.Id : -1;
            }
        }
        internal int RightIdChg {
            get {
                Peak p = RightPeak;
                return (p != null) ? p.RightBottom.IdChg : -1;
            }
        }
        /// <summary>
        /// Matches by ID rather than by reference, so a different Peak object with the same ID
        /// counts as a member.
        /// </summary>
        internal bool InGroup(Peak p) {
            return PeakList.Exists(ptmp => ptmp.ID == p.ID);
        }
    }
    [Serializable()]
    class TangentPeakGroup :PeakGroup {
        Peak parentPeak = null;
        int parentLeftIdxBk = -1;
        int parentRightIdxBk = -1;
        internal Peak ParentPeak {
            get { return parentPeak; }
        }
        internal int ParentLeftIdxBk {
            get { return parentLeftIdxBk; }
        }
        internal int ParentRightIdxBk {
            get { return parentRightIdxBk; }
        }
        /// <summary>
        /// The Bk values keep the parent's bottom ids as they were at construction and are not
        /// updated if the parent's bottoms change later.
        /// </summary>
        internal TangentPeakGroup(Peak parentPeak) {
            this.parentPeak = parentPeak;
            this.parentLeftIdxBk = parentPeak.LeftBottom.Id;
            this.parentRightIdxBk = parentPeak.RightBottom.Id;
        }
        /// <summary>
        /// Inclusive check against the parent's current bottom ids, not the saved ones: with a
        /// parent spanning 10..50, a peak spanning 10..30 passes, but one spanning 5..30 fails.
        /// </summary>
        internal bool isChildOfGroup(Peak p) {
            return (parentPeak.LeftBottom.Id <= p.LeftBottom.Id && parentPeak.RightBottom.Id >= p.RightBottom.Id);
        }
    }
}
