/*
 * Builds an animated 320 by 100 black panel out of timed image flashers spread over three stacked
 * layers. Each build method (backdrop, faction bottoms, arcs, formation icons) appends flashers
 * through AddFlasher. AddFlasher advances the shared offset, so each new flasher gets a threshold
 * no earlier than the one before, in milliseconds measured from startTime. StartTicking records
 * startTime and schedules Tick, which shows or hides whichever flashers are due at the elapsed
 * time. BuildArcs and UpdateMarkerPositions look up the bottom markers that DrawFactionBottoms
 * adds, so that method must run before them. Reset drops every flasher, cancels the timer and
 * zeroes the offset.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
  internal class FormationView: Xamarin.Forms.AbsoluteLayout
  {
    private const double ViewHeight = (100F);
    private const double ViewWidth = (320F);
    /// <summary>
    /// Shared by Shuffle and ImageFlasher.Schedule calls, so all random choices in one view come
    /// from one sequence.
    /// </summary>
    private System.Random random;
    private System.Collections.Generic.List<ImageFlasher> flashers;
    private IScheduledAction timer;
    private System.DateTime startTime;
    /// <summary>
    /// Running millisecond total that AddFlasher adds each delay to. It is passed by ref so every
    /// build method extends the same timeline.
    /// </summary>
    private int offset;
    private Xamarin.Forms.AbsoluteLayout frontLayer;
    private Xamarin.Forms.AbsoluteLayout middleLayer;
    private Xamarin.Forms.AbsoluteLayout backLayer;


    /// <summary>
    /// Layers are added back, middle, front. AbsoluteLayout draws later children on top, so front
    /// images cover middle ones, which cover back ones. The random seed is the current millisecond,
    /// 0 to 999.
    /// </summary>
    internal FormationView()
    {
      random = new System.Random(System.DateTime.UtcNow.Millisecond);
      flashers = new System.Collections.Generic.List<ImageFlasher>();
      this.HeightRequest = ViewHeight;
      this.WidthRequest = ViewWidth;
      this.BackgroundColor = Xamarin.Forms.Color.Black;
      middleLayer = new Xamarin.Forms.AbsoluteLayout();
      frontLayer = new Xamarin.Forms.AbsoluteLayout();
      backLayer = new Xamarin.Forms.AbsoluteLayout();
      this.Children.Add(backLayer, new Xamarin.Forms.Rectangle(0, 0, ViewWidth, ViewHeight), Xamarin.Forms.AbsoluteLayoutFlags.None);
      this.Children.Add(middleLayer, new Xamarin.Forms.Rectangle(0, 0, ViewWidth, ViewHeight), Xamarin.Forms.AbsoluteLayoutFlags.None);
      this.Children.Add(frontLayer, new Xamarin.Forms.Rectangle(0, 0, ViewWidth, ViewHeight), Xamarin.Forms.AbsoluteLayoutFlags.None);
    }


    /// <summary>
    /// Does nothing while a timer exists. After Reset clears the timer, calling this again restarts
    /// timing from a fresh startTime.
    /// </summary>
    internal void StartTicking()
    {
      if (this.timer == null)
      {
        this.timer = AppContext.Services.PropertyNotifier.CreateAction(0, 50, StringTable.GetString(24482));
        this.startTime = System.DateTime.UtcNow;
        this.timer.Schedule(new Action(this.Tick));
      }
    }

    /// <summary>
    /// Moves offset forward only when it has fallen behind the elapsed time. Example: 3000 ms
    /// elapsed, offset 2500, extraMs 400 gives offset 3400. Flashers added afterwards then get
    /// thresholds after now instead of in the past. If offset is already ahead, it is left
    /// unchanged.
    /// </summary>
    internal void AdvanceOffset(int extraMs)
    {
      TimeSpan elapsed = System.DateTime.UtcNow - startTime;
      int elapsedMs = System.Convert.ToInt32(elapsed.TotalMilliseconds);
      if (offset < elapsedMs)
        offset = elapsedMs + extraMs;
    }

    /// <summary>
    /// Adds 16 column flashers and then 32 bar flashers, each 100 ms apart. Called right after
    /// Reset, this moves offset from 0 to 1600 and then to 4800.
    /// </summary>
    internal void BuildBackdrop()
    {
      byte[] lineImage = CachedImageView.LoadResourceBytes(ResourceImageEnum.BarLine);
      byte[] nodeImage = CachedImageView.LoadResourceBytes(ResourceImageEnum.BarNode);
      byte[] columnImage = CachedImageView.LoadResourceBytes(ResourceImageEnum.ColumnBg);
      int[] columnPositions = { 310, 290, 270, 250, 230, 210, 190, 170, 140, 120, 100, 80, 60, 40, 20, 0 };
      foreach (int x in columnPositions)
      {
        this.AddFlasher(StatusKind.OptionA, columnImage, x, 0, 10, 100, 100, ref offset);
      }
      for (int x = 0; x < 320; x += 10)
      {
        // Bars that sit at a column's x use the node image and all others use the line image. For
        // example, 310 gets a node while 300 gets a line, because 300 is not in the list.
        byte[] barImage = Array.IndexOf(columnPositions, x) >= 0 ? nodeImage : lineImage;
        this.AddFlasher(StatusKind.OptionB, barImage, x, 91, 10, 10, 100, ref offset);
      }
    }

    /// <summary>
    /// Puts a row of 10 by 40 markers on the left (kind D, x 0 to 140) or the right (kind C, x 170
    /// to 310), with 200 ms between them. BuildArcs and UpdateMarkerPositions find these markers by
    /// kind and x.
    /// </summary>
    internal void DrawFactionBottoms(int faction, int count, bool leftSide)
    {
      StatusKind kind = StatusKind.OptionD;
      System.Collections.Generic.List<int> positions;
      // Count is clamped to 4..8. Because only counts below 7 pick a subset, counts of 7 and 8
      // both place all eight positions.
      if (count < 4)
        count = 4;
      else if (count > 8)
        count = 8;
      byte[] image = null;
      switch (faction)
      {
        case 1:
          image = CachedImageView.LoadResourceBytes(ResourceImageEnum.LegionBottom);
          break;
        case 2:
          image = CachedImageView.LoadResourceBytes(ResourceImageEnum.SwarmBottom);
          break;
        case 3:
          image = CachedImageView.LoadResourceBytes(ResourceImageEnum.FacelessBottom);
          break;
      }
      if (leftSide)
      {
        positions = new System.Collections.Generic.List<int> { 0, 20, 40, 60, 80, 100, 120, 140 };
        // Picks count random positions and sorts them ascending. For example, count 5 places five
        // of the eight slots, from left to right in time. Shuffle empties the original list, which
        // is why the result is reassigned.
        if (count < 7)
          positions = this.Shuffle(positions).Take(count).OrderBy(position => position).ToList();
      }
      else
      {
        kind = StatusKind.OptionC;
        positions = new System.Collections.Generic.List<int> { 310, 290, 270, 250, 230, 210, 190, 170 };
        // Right-side subsets are sorted descending, so markers appear from the right edge inward.
        if (count < 7)
          positions = this.Shuffle(positions).Take(count).OrderByDescending(position => position).ToList();
      }
      foreach (int x in positions)
      {
        // Y is 100, the panel's bottom edge. ShowFlasher slides these kinds up by their 40 height.
        this.AddFlasher(kind, image, x, 100, 10, 40, 200, ref offset);
      }
    }

    /// <summary>
    /// Reschedules a share of the existing markers on each side. Left markers are taken from the
    /// largest x down, and right markers from the smallest x up.
    /// </summary>
    internal void UpdateMarkerPositions(double startRatio, double endRatio)
    {
      System.Collections.Generic.List<ImageFlasher> startMarkers = flashers.Where(flasher => flasher.Model == StatusKind.OptionD).OrderByDescending(flasher => flasher.MinDelay).ToList();
      // Convert.ToInt32 rounds halves to even. With 8 markers and a ratio of 0.95, 7.6 rounds to
      // 8. Because the ratio is below 1, the next branch lowers this to 7, which keeps at least
      // one marker out whenever the ratio is under 1.
      int count = System.Convert.ToInt32(startRatio * startMarkers.Count);
      if (count > startMarkers.Count)
        count = startMarkers.Count;
      else if (startRatio < 1 && count == startMarkers.Count)
        count = startMarkers.Count - 1;
      for (int i = 0; i < count; i++)
      {
        // ImageFlasher.Schedule receives 200 plus the current offset and the shared random.
        startMarkers[i].Schedule(200 + offset, random);
      }
      System.Collections.Generic.List<ImageFlasher> endMarkers = flashers.Where(flasher => flasher.Model == StatusKind.OptionC).OrderBy(flasher => flasher.MinDelay).ToList();
      count = System.Convert.ToInt32(endRatio * endMarkers.Count);
      if (count > endMarkers.Count)
        count = endMarkers.Count;
      else if (endRatio < 1 && count == endMarkers.Count)
        count = endMarkers.Count - 1;
      for (int i = 0; i < count; i++)
      {
        endMarkers[i].Schedule(200 + offset, random);
      }
    }

    /// <summary>
    /// Chooses arc images that start at a left marker or end at a right marker, then adds them as
    /// back-layer flashers 80 ms apart. It depends on the markers that DrawFactionBottoms added.
    /// </summary>
    internal void BuildArcs(int startFaction, double startRatio, int endFaction, double endRatio)
    {
      int smallWidth = 60;
      int mediumWidth = 120;
      int largeWidth = 180;
      System.Collections.Generic.Dictionary<ResourceImageEnum, byte[]> images = new System.Collections.Generic.Dictionary<ResourceImageEnum, byte[]>();
      System.Collections.Generic.List<ResourceTile> legionArcs = new System.Collections.Generic.List<ResourceTile>();
      System.Collections.Generic.List<ResourceTile> swarmArcs = new System.Collections.Generic.List<ResourceTile>();
      System.Collections.Generic.List<ResourceTile> facelessArcs = new System.Collections.Generic.List<ResourceTile>();
      // Only the upper bound is clamped. A ratio of zero or less skips that side in the selection
      // below.
      if (startRatio > 1)
        startRatio = 1;
      if (endRatio > 1)
        endRatio = 1;
      // Builds every arc that fits strictly inside 320. Small arcs start at 0..250, medium arcs at
      // 0..190 and large arcs at 0..130. Each arc is stored with its start in Index and its width
      // in Count.
      for (int x = 0; x < 320; x += 10)
      {
        if (x + smallWidth < 320)
        {
          legionArcs.Add(new ResourceTile { Index = x, Count = smallWidth, ImageType = ResourceImageEnum.LegionSmallArc });
          swarmArcs.Add(new ResourceTile { Index = x, Count = smallWidth, ImageType = ResourceImageEnum.SwarmSmallArc });
          facelessArcs.Add(new ResourceTile { Index = x, Count = smallWidth, ImageType = ResourceImageEnum.FacelessSmallArc });
        }
        if (x + mediumWidth < 320)
        {
          legionArcs.Add(new ResourceTile { Index = x, Count = mediumWidth, ImageType = ResourceImageEnum.LegionMediumArc });
          swarmArcs.Add(new ResourceTile { Index = x, Count = mediumWidth, ImageType = ResourceImageEnum.SwarmMediumArc });
          facelessArcs.Add(new ResourceTile { Index = x, Count = mediumWidth, ImageType = ResourceImageEnum.FacelessMediumArc });
        }
        if (x + largeWidth < 320)
        {
          legionArcs.Add(new ResourceTile { Index = x, Count = largeWidth, ImageType = ResourceImageEnum.LegionLargeArc });
          swarmArcs.Add(new ResourceTile { Index = x, Count = largeWidth, ImageType = ResourceImageEnum.SwarmLargeArc });
          facelessArcs.Add(new ResourceTile { Index = x, Count = largeWidth, ImageType = ResourceImageEnum.FacelessLargeArc });
        }
      }
      // Images are loaded only for the factions in use. When both factions are the same, each
      // block still runs once, so Dictionary.Add never meets a duplicate key. Selected tiles come
      // only from these factions, so the later images lookup finds its key.
      if (startFaction == 1 || endFaction == 1)
      {
        images.Add(ResourceImageEnum.LegionLargeArc, CachedImageView.LoadResourceBytes(ResourceImageEnum.LegionLargeArc));
        images.Add(ResourceImageEnum.LegionMediumArc, CachedImageView.LoadResourceBytes(ResourceImageEnum.LegionMediumArc));
        images.Add(ResourceImageEnum.LegionSmallArc, CachedImageView.LoadResourceBytes(ResourceImageEnum.LegionSmallArc));
      }
      if (startFaction == 2 || endFaction == 2)
      {
        images.Add(ResourceImageEnum.SwarmLargeArc, CachedImageView.LoadResourceBytes(ResourceImageEnum.SwarmLargeArc));
        images.Add(ResourceImageEnum.SwarmMediumArc, CachedImageView.LoadResourceBytes(ResourceImageEnum.SwarmMediumArc));
        images.Add(ResourceImageEnum.SwarmSmallArc, CachedImageView.LoadResourceBytes(ResourceImageEnum.SwarmSmallArc));
      }
      if (startFaction == 3 || endFaction == 3)
      {
        images.Add(ResourceImageEnum.FacelessLargeArc, CachedImageView.LoadResourceBytes(ResourceImageEnum.FacelessLargeArc));
        images.Add(ResourceImageEnum.FacelessMediumArc, CachedImageView.LoadResourceBytes(ResourceImageEnum.FacelessMediumArc));
        images.Add(ResourceImageEnum.FacelessSmallArc, CachedImageView.LoadResourceBytes(ResourceImageEnum.FacelessSmallArc));
      }
      System.Collections.Generic.List<int> targetXs = flashers.Where(flasher => flasher.Model == StatusKind.OptionD).Select(flasher => flasher.MinDelay).ToList();
      System.Collections.Generic.List<int> targetEndXs = flashers.Where(flasher => flasher.Model == StatusKind.OptionC).Select(flasher => flasher.MinDelay).ToList();
      System.Collections.Generic.List<ResourceTile> startArcs = null;
      System.Collections.Generic.List<ResourceTile> endArcs = null;
      // A start arc matches when its left edge equals a left marker's x. A marker at 140 matches
      // small and medium arcs but no large arc, because large arcs stop at 130.
      if (startFaction == 1)
        startArcs = legionArcs.Where(tile => targetXs.Any(x => x == tile.Index)).ToList();
      else if (startFaction == 2)
        startArcs = swarmArcs.Where(tile => targetXs.Any(x => x == tile.Index)).ToList();
      else if (startFaction == 3)
        startArcs = facelessArcs.Where(tile => targetXs.Any(x => x == tile.Index)).ToList();
      // An end arc matches when its last 10-wide cell (Index + Count - 10) equals a right marker's
      // x. For a marker at 290, that gives a small arc at 240, a medium arc at 180 and a large arc
      // at 120.
      if (endFaction == 1)
        endArcs = legionArcs.Where(tile => targetEndXs.Any(x => x == tile.Index + tile.Count - 10)).ToList();
      else if (endFaction == 2)
        endArcs = swarmArcs.Where(tile => targetEndXs.Any(x => x == tile.Index + tile.Count - 10)).ToList();
      else if (endFaction == 3)
        endArcs = facelessArcs.Where(tile => targetEndXs.Any(x => x == tile.Index + tile.Count - 10)).ToList();
      System.Collections.Generic.List<ResourceTile> selected = new System.Collections.Generic.List<ResourceTile>();
      if (startRatio > 0)
      {
        System.Collections.Generic.List<ResourceTile> shuffledStart = this.Shuffle(startArcs);
        if (startRatio < 1)
        {
          // Rounds half to even but never takes fewer than one. Five tiles at 0.5 give 2.5, which
          // takes 2. Five tiles at 0.05 give 0.25, which rounds to 0 and is raised to 1.
          int take = System.Convert.ToInt32(shuffledStart.Count * startRatio);
          if (take == 0)
            take = 1;
          selected.AddRange(shuffledStart.Take(take));
        }
        else
        {
          selected.AddRange(shuffledStart);
        }
      }
      if (endRatio > 0)
      {
        System.Collections.Generic.List<ResourceTile> shuffledEnd = this.Shuffle(endArcs);
        if (endRatio < 1)
        {
          int take = System.Convert.ToInt32(shuffledEnd.Count * endRatio);
          if (take == 0)
            take = 1;
          selected.AddRange(shuffledEnd.Take(take));
        }
        else
        {
          selected.AddRange(shuffledEnd);
        }
      }
      // A final shuffle mixes start and end arcs, so their reveal order does not group one side
      // before the other.
      selected = this.Shuffle(selected);
      foreach (ResourceTile tile in selected)
      {
        this.AddFlasher(StatusKind.OptionG, images[tile.ImageType], tile.Index, 10, tile.Count, 90, 80, ref offset);
      }
    }

    /// <summary>
    /// Adds 20 by 20 icons at y 10 with 200 ms between them. Left icons step right from x 10 (10,
    /// 40, 70…), and right icons step left from x 290 (290, 260…). Families without an icon are
    /// skipped without using up a slot.
    /// </summary>
    internal void DrawFormationIcons(System.Collections.Generic.List<FormationFamilyEnum> families, bool alignLeft)
    {
      int leftX = 10;
      int rightX = 290;
      foreach (FormationFamilyEnum family in families)
      {
        byte[] icon = null;
        switch (family)
        {
          case FormationFamilyEnum.Strengthen:
            icon = CachedImageView.LoadResourceBytes(ResourceImageEnum.Strengthen);
            break;
          case FormationFamilyEnum.Boosters:
            icon = CachedImageView.LoadResourceBytes(ResourceImageEnum.Boosters);
            break;
          case FormationFamilyEnum.PlasmaBeam:
            icon = CachedImageView.LoadResourceBytes(ResourceImageEnum.PlasmaBeam);
            break;
          case FormationFamilyEnum.Nanomissile:
            icon = CachedImageView.LoadResourceBytes(ResourceImageEnum.Nanomissile);
            break;
          case FormationFamilyEnum.Shockwave:
            icon = CachedImageView.LoadResourceBytes(ResourceImageEnum.Shockwave);
            break;
          case FormationFamilyEnum.Assault:
            icon = CachedImageView.LoadResourceBytes(ResourceImageEnum.Assault);
            break;
          case FormationFamilyEnum.Divert:
            icon = CachedImageView.LoadResourceBytes(ResourceImageEnum.Divert);
            break;
          case FormationFamilyEnum.Deflection:
            icon = CachedImageView.LoadResourceBytes(ResourceImageEnum.Deflection);
            break;
          case FormationFamilyEnum.Lattice:
            icon = CachedImageView.LoadResourceBytes(ResourceImageEnum.Lattice);
            break;
          case FormationFamilyEnum.Seekers:
            icon = CachedImageView.LoadResourceBytes(ResourceImageEnum.Seekers);
            break;
          case FormationFamilyEnum.Absorber:
            icon = CachedImageView.LoadResourceBytes(ResourceImageEnum.Absorber);
            break;
          default:
            break;
        }
        if (icon == null)
          continue;
        if (alignLeft)
        {
          this.AddFlasher(StatusKind.OptionF, icon, leftX, 10, 20, 20, 200, ref offset);
          leftX += 30;
        }
        else
        {
          this.AddFlasher(StatusKind.OptionE, icon, rightX, 10, 20, 20, 200, ref offset);
          rightX -= 30;
        }
      }
    }

    /// <summary>
    /// Returns the items in random order and empties source as it goes. Callers must not reuse the
    /// list they pass in. Remove drops the first equal item, which for duplicate values is one with
    /// the same value, so the result keeps the same multiset.
    /// </summary>
    private System.Collections.Generic.List<T> Shuffle<T>(System.Collections.Generic.List<T> source)
    {
      System.Collections.Generic.List<T> result = new System.Collections.Generic.List<T>();
      int index;
      while (source.Count > 0)
      {
        index = random.Next(source.Count);
        result.Add(source[index]);
        source.Remove(source[index]);
      }
      return result;
    }

    /// <summary>
    /// Runs on each timer callback. Every due flasher is toggled, so enabled ones are hidden and
    /// disposed while disabled ones are shown.
    /// </summary>
    private void Tick()
    {
      try
      {
        TimeSpan elapsed = System.DateTime.UtcNow - startTime;
        int elapsedMs = System.Convert.ToInt32(elapsed.TotalMilliseconds);
        System.Collections.Generic.IEnumerable<ImageFlasher> due = flashers.Where(flasher => flasher.IsBeyondThreshold(elapsedMs) || flasher.ShouldShow(elapsedMs));
        foreach (ImageFlasher flasher in due)
        {
          if (flasher.IsEnabled)
            this.HideFlasher(flasher);
          else
            this.ShowFlasher(flasher);
        }
        // ToList forces the lazy Where so that Update runs on every flasher. Its result is not
        // used.
        flashers.Where(flasher => flasher.Update(elapsedMs)).ToList();
        // Requests a fresh layout pass so the layers pick up any children added or removed in this
        // tick.
        this.InvalidateLayout();
      }
      catch (Exception ex)
      {
        // Exceptions are traced here rather than passed on to the timer. A debugger break happens
        // only when one is attached.
        TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(24498) + ex.Message);
        if (Debugger.IsAttached)
          Debugger.Break();
      }
    }

    /// <summary>
    /// Adds delay to the shared offset before storing it as Threshold, so the first flasher after
    /// Reset already waits one delay. The field names are reused for layout: MinDelay holds x,
    /// MaxDelay holds y, Step holds width and Counter holds height.
    /// </summary>
    private ImageFlasher AddFlasher(StatusKind kind, byte[] image, int x, int y, int width, int height, int delay, ref int currentOffset)
    {
      currentOffset += delay;
      ImageFlasher flasher = new ImageFlasher { Model = kind, ImageBytes = image, MinDelay = x, MaxDelay = y, Step = width, Counter = height, Threshold = currentOffset };
      flashers.Add(flasher);
      return flasher;
    }

    /// <summary>
    /// The layer chosen here by kind must match HideFlasher's choice, or Remove will not find the
    /// view.
    /// </summary>
    private void ShowFlasher(ImageFlasher flasher)
    {
      flasher.IsEnabled = true;
      if (flasher.Model == StatusKind.OptionC || flasher.Model == StatusKind.OptionD)
      {
        // The marker starts just below the visible 100-high area, then moves up by its own height
        // over 250 ms. A 40-high marker ends at y 60.
        this.frontLayer.Children.Add((Xamarin.Forms.View)flasher.Preview, new Xamarin.Forms.Rectangle(flasher.MinDelay, ViewHeight, flasher.Step, flasher.Counter), Xamarin.Forms.AbsoluteLayoutFlags.None);
        ((Xamarin.Forms.VisualElement)flasher.Preview).TranslateTo(0, -flasher.Counter, 250, Xamarin.Forms.Easing.CubicIn);
      }
      else if (flasher.Model == StatusKind.OptionA || flasher.Model == StatusKind.OptionB || flasher.Model == StatusKind.OptionG)
      {
        ((Xamarin.Forms.VisualElement)flasher.Preview).Opacity = 0;
        // Backdrop and arc images start fully transparent and fade in over 250 ms. The callback
        // passed to RunSafelyWithCallback sets Opacity to 1.
        this.backLayer.Children.Add((Xamarin.Forms.View)flasher.Preview, new Xamarin.Forms.Rectangle(flasher.MinDelay, flasher.MaxDelay, flasher.Step, flasher.Counter), Xamarin.Forms.AbsoluteLayoutFlags.None);
        SafeTaskRunner.RunSafelyWithCallback(async () => await ((Xamarin.Forms.VisualElement)flasher.Preview).FadeTo(1, 250, Xamarin.Forms.Easing.CubicInOut), () => ((Xamarin.Forms.VisualElement)flasher.Preview).Opacity = 1);
      }
      else if (flasher.Model == StatusKind.OptionF || flasher.Model == StatusKind.OptionE)
      {
        ((Xamarin.Forms.VisualElement)flasher.Preview).Opacity = 0;
        // Icons share the front layer with the markers but fade in the same way as backdrop
        // images.
        this.frontLayer.Children.Add((Xamarin.Forms.View)flasher.Preview, new Xamarin.Forms.Rectangle(flasher.MinDelay, flasher.MaxDelay, flasher.Step, flasher.Counter), Xamarin.Forms.AbsoluteLayoutFlags.None);
        SafeTaskRunner.RunSafelyWithCallback(async () => await ((Xamarin.Forms.VisualElement)flasher.Preview).FadeTo(1, 250, Xamarin.Forms.Easing.CubicInOut), () => ((Xamarin.Forms.VisualElement)flasher.Preview).Opacity = 1);
      }
      else
      {
        this.middleLayer.Children.Add((Xamarin.Forms.View)flasher.Preview, new Xamarin.Forms.Rectangle(flasher.MinDelay, flasher.MaxDelay, flasher.Step, flasher.Counter), Xamarin.Forms.AbsoluteLayoutFlags.None);
      }
    }

    private void HideFlasher(ImageFlasher flasher)
    {
      if (flasher.Model == StatusKind.OptionC || flasher.Model == StatusKind.OptionD)
        this.frontLayer.Children.Remove((Xamarin.Forms.View)flasher.Preview);
      else if (flasher.Model == StatusKind.OptionA || flasher.Model == StatusKind.OptionB || flasher.Model == StatusKind.OptionG)
        this.backLayer.Children.Remove((Xamarin.Forms.View)flasher.Preview);
      else if (flasher.Model == StatusKind.OptionF || flasher.Model == StatusKind.OptionE)
        this.frontLayer.Children.Remove((Xamarin.Forms.View)flasher.Preview);
      else
        this.middleLayer.Children.Remove((Xamarin.Forms.View)flasher.Preview);
      // Each hidden flasher is disposed, so it is not shown again.
      flasher.IsEnabled = false;
      flasher.Dispose();
    }

    internal void Reset()
    {
      // A copy is taken before the list is cleared so the flashers can still be disposed after the
      // layers are emptied.
      System.Collections.Generic.List<ImageFlasher> removed = this.flashers.ToList();
      this.flashers.Clear();
      if (this.timer != null)
      {
        // Once the timer is cancelled and set to null, Tick stops and StartTicking can create a
        // new timer.
        this.timer.Cancel();
        this.timer = null;
      }
      this.backLayer.Children.Clear();
      this.middleLayer.Children.Clear();
      this.frontLayer.Children.Clear();
      foreach (ImageFlasher flasher in removed)
      {
        flasher.Dispose();
      }
      removed.Clear();
      removed = null;
      System.GC.Collect();
      // Zeroing the offset means the next build sequence starts its thresholds from the first
      // delay again.
      this.offset = 0;
    }
  }
}
