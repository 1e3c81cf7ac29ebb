/*
 * Registers the AutoMapper maps between stored entities and the transfer models the services use.
 * Most pairs call ReverseMap, so a model can become an entity for inserts and updates and an
 * entity can become a model for reads. Properties pair up by name, so a field with no partner of
 * the same name on the other side is left unmapped.
 */
using AutoMapper;
using MangerModel.ClientSection;
using MangerModel.ClientUserSection;
using MangerModel.MangerSection;
using MangerModel.TuningSection;
using Model.ClientSection;
using Model.ClientUserSection;
using Model.MangerSection;
using Model.TuningSection;

namespace MangerService
{
    /// <summary>
    /// The entity and view model pairs that the services map; the caller adds this profile to its
    /// MapperConfiguration.
    /// </summary>
    public class MappingProfile : Profile
    {
        public MappingProfile()
        {
            CreateMap<Manger, MangerViewModel>().ReverseMap();
            // Refresh tokens map only from entity to model, so the mapper has no map that turns a
            // model back into a stored token. The same holds for client configurations and part
            // type pairings below.
            CreateMap<MangerRefreshToken, MangerRefreshTokenViewModel>();

            CreateMap<ClientUser, ClientUserViewModel>().ReverseMap();
            CreateMap<ClientUserPermission, ClientUserPermissionViewModel>().ReverseMap();

            CreateMap<Client, ClientViewModel>().ReverseMap();
            CreateMap<ClientBank, ClientBankViewModel>().ReverseMap();
            CreateMap<ClientBranch, ClientBranchViewModel>().ReverseMap();
            CreateMap<ClientFloor, ClientFloorViewModel>().ReverseMap();
            CreateMap<ClientHall, ClientHallViewModel>().ReverseMap();
            CreateMap<ClientLocker, ClientLockerViewModel>().ReverseMap();
            CreateMap<ClientStock, ClientStockViewModel>().ReverseMap();
            CreateMap<ClientTable, ClientTableViewModel>().ReverseMap();
            CreateMap<ClientConfiguration, ClientConfigurationViewModel>();

            CreateMap<Country, CountryViewModel>().ReverseMap();
            CreateMap<HeardAboutUs, HeardAboutUsViewModel>().ReverseMap();
            CreateMap<State, StateViewModel>().ReverseMap();
            CreateMap<Town, TownViewModel>().ReverseMap();
            CreateMap<Township, TownshipViewModel>().ReverseMap();
            CreateMap<Module, ModuleViewModel>().ReverseMap();
            CreateMap<PartTypePermissionType, PartTypePermissionTypeViewModel>();
        }
    }
}
