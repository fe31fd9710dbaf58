using System;
using System.Collections.Generic;
using Jalvelix.Controllers;
using Jalvelix.Models;
using System.Linq;
using Jalvelix.Specifications.Media;
using Jalvelix.IContracts;
using Jalvelix.EF.Models;
using System.Threading.Tasks;

namespace Jalvelix.Agents
{
    public class MediaAgent : AgentBase, IMediaAgent
    {

        public async Task<IEnumerable<MediaItem>> GetMedias(List<Guid> ids)
        {
            using (var context = new UoW.EFRepositoryUnitOfWork(nameof(GetMedias)))
            {
                MediaByIdsSpecification Spec = new MediaByIdsSpecification(ids);
                var media = await _Db.MediaRepository.AllMatching(Spec);

                var result = new List<MediaItem>();
                foreach (var m in media)
                {
                    var item = _Mapper.Map<MediaItem>(m);
                    if (item.TimeStamp.Month == DateTimeOffset.Now.Month)
                        item.IsGachaNew = true;

                    result.Add(item);
                }
                return result;
            }
        }
        public async Task<IEnumerable<MediaItem>> GetMedias(ISpecification<Media> specification)
        {
            using (var context = new UoW.EFRepositoryUnitOfWork(nameof(GetMedias)))
            {
                var medias = await _Db.MediaRepository.AllMatching(specification);

                return medias.Select(m => _Mapper.Map<MediaItem>(m)).ToList();
            }
        }
        public async Task<List<MediaItem>> GetMedias(Jalvelix.Enums.MediaFileType mediaType)
        {
            using (var context = new UoW.EFRepositoryUnitOfWork(nameof(GetMedias)))
            {
                MediaByVehicleIdAndTypeSpecification Spec = new MediaByVehicleIdAndTypeSpecification((int)mediaType);
                var media = await _Db.MediaRepository.AllMatching(Spec);

                var result = new List<MediaItem>();
                foreach (var m in media)
                {
                    var item = _Mapper.Map<MediaItem>(m);
                    if (item.TimeStamp.Month == DateTimeOffset.Now.Month)
                        item.IsGachaNew = true;

                    result.Add(item);
                }
                return result;
            }
        }

        public async Task<IEnumerable<int>> GetMediaDatesByMediaType(Jalvelix.Enums.MediaFileType mediaType)
        {
            using (var context = new UoW.EFRepositoryUnitOfWork(nameof(GetMediaDatesByMediaType)))
            {
                List<Jalvelix.EF.Models.Media> media = (await _Db.MediaRepository.GetByForeignKey(VehicleItem.Id,
                                                                                                    (int)mediaType)).ToList().OrderByDescending(m => m.TimeStamp).ToList();

                return media.Select(m => m.TimeStampYear);
            }
        }

        public async Task<int> Delete(Guid id)
        {
            using (var context = new UoW.EFRepositoryUnitOfWork(nameof(Delete)))
            {
                int result = await _Db.MediaRepository.MarkAsDeleted(await _Db.MediaRepository.GetByKey(id));

                return result;
            }
        }


    }
}
