using RenriVel.Accounts.Mail;

namespace RenriVel.Json;

/// <summary>
/// Plain serializable copy of TemplatePreset, mapped field by field in both directions.
/// </summary>
public struct TemplatePresetPresetDto
{
    public Guid New { get; set; }

    public Guid Reply { get; set; }

    public Guid Forward { get; set; }

    public static TemplatePresetPresetDto FromTemplatePreset(TemplatePreset tp)
    {
        return new TemplatePresetPresetDto()
        {
            New = tp.New,
            Reply = tp.Reply,
            Forward = tp.Forward
        };
    }

    public TemplatePreset ToTemplatePreset()
    {
        return new TemplatePreset(New, Reply, Forward);
    }
}
